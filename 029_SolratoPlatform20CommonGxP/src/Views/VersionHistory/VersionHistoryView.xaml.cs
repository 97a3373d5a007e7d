/*
 * Code-behind for the version history view, which only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Common.GxP.Views.VersionHistory
{
    public partial class VersionHistoryView : UserControl
    {
        public VersionHistoryView()
        {
            InitializeComponent();
        }
    }
}
