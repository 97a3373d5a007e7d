using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for InputPageView.xaml
    /// </summary>
    public partial class InputPageView : UserControl
    {
        /// <summary>
        /// Instantiates an instance of the InputPage view.
        /// </summary>
        public InputPageView()
        {
            // Loads the XAML layout; all behavior lives in the bound view model, not in
            // code-behind.
            InitializeComponent();
        }
    }
}
