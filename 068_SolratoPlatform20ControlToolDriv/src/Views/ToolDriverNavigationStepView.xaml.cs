/*
 * Code-behind for a WPF user control that only loads the content its XAML defines.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for ToolDriverNavigationStepView.xaml
    /// </summary>
    public partial class ToolDriverNavigationStepView : UserControl
    {
        public ToolDriverNavigationStepView()
        {
            // Without this call the control has no content.
            InitializeComponent();
        }
    }
}
