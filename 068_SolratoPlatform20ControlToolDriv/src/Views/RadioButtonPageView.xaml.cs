/*
 * A WPF user control whose behaviour is defined by its XAML, with no code-behind logic.
 */
using Solrato.Platform20.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for RadioButtonPageView.xaml
    /// </summary>
    public partial class RadioButtonPageView : UserControl
    {
        public RadioButtonPageView()
        {
            // Creates the elements the markup declares.
            InitializeComponent();
        }
    }
}
