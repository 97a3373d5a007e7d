/*
 * A WPF user control whose content is entirely described in its XAML markup.
 */
using Solrato.Platform20.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for ToolDriverView.xaml
    /// </summary>
    public partial class ToolDriverView : UserControl
    {
        public ToolDriverView()
        {
            // Creates the element tree declared in the markup.
            InitializeComponent();
        }
    }
}
