/*
 * Constructs a WPF user control whose layout and bindings are declared in XAML.
 */
using Solrato.Platform20.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for UploadPageView.xaml
    /// </summary>
    public partial class UploadPageView : UserControl
    {
        public UploadPageView()
        {
            // Loads the markup that gives the control its content.
            InitializeComponent();
        }
    }
}
