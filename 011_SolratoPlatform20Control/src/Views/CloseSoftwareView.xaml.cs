/*
 * Code-behind that only loads the view's XAML.
 */
namespace Solrato.Platform20.Control.Views
{
    public partial class CloseSoftwareView
    {
        public CloseSoftwareView()
        {
            InitializeComponent();
        }
    }
}
