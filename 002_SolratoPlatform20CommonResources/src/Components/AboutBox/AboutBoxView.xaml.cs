/*
 * Code-behind for the about box; the constructor only loads the content defined in XAML.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components.AboutBox
{
    /// <summary>
    /// Interaction logic for AboutBoxView.xaml
    /// </summary>
    public partial class AboutBoxView : UserControl
    {
        public AboutBoxView()
        {
            InitializeComponent();
        }
    }
}
