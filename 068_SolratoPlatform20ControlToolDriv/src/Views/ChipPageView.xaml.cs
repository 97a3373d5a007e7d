using Solrato.Platform20.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for ChipPageView.xaml
    /// </summary>
    public partial class ChipPageView : UserControl
    {
        /// <summary>
        /// Instantiates an instance of the ChipPage view.
        /// </summary>
        public ChipPageView()
        {
            // Loads the XAML content; chip type, name and lot number fields bind to
            // ChipPageViewModel properties.
            InitializeComponent();
        }
    }
}
