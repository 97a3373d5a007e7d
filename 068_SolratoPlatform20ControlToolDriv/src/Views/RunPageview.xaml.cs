using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for RunPageView.xaml
    /// </summary>
    public partial class RunPageView : UserControl
    {
        /// <summary>
        /// Instantiates an instance of the RunPage view.
        /// </summary>
        public RunPageView()
        {
            // Loads the XAML layout; the run page holds no code-behind state, so data reaches it
            // only through binding.
            InitializeComponent();
        }
    }
}
