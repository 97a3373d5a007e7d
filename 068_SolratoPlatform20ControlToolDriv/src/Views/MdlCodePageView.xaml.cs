using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for MdlCodePageView.xaml
    /// </summary>
    public partial class MdlCodePageView : UserControl
    {
    }
}
