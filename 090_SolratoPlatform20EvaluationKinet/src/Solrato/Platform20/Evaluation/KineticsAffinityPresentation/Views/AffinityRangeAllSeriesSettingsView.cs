/*
 * Code-behind for a WPF user control; the constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views
{
    public partial class AffinityRangeAllSeriesSettingsView : UserControl
    {
        public AffinityRangeAllSeriesSettingsView()
        {
            InitializeComponent();
        }
    }
}
