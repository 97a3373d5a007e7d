/*
 * The code-behind only constructs the control; everything visible is declared in XAML.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for PositionPageView.xaml
    /// </summary>
    public partial class PositionPageView : UserControl
    {
        public PositionPageView()
        {
            // Loads the compiled markup into this instance.
            InitializeComponent();
        }
    }
}
