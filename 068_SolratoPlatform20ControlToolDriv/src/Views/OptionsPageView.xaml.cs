/*
 * A WPF user control whose layout and bindings live wholly in its XAML.
 */
using Solrato.Platform20.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for OptionsPageView.xaml
    /// </summary>
    public partial class OptionsPageView : UserControl
    {
        public OptionsPageView()
        {
            // The generated method parses the markup and creates its elements.
            InitializeComponent();
        }
    }
}
