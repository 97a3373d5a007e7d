/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to load the
 * markup defined in the XAML.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.Views.Template
{
    /// <summary>
    /// Interaction logic for EpitopeBinningTemplateGroupView.xaml
    /// </summary>
    public partial class EpitopeBinningTemplateGroupView : UserControl
    {
        public EpitopeBinningTemplateGroupView()
        {
            InitializeComponent();
        }
    }
}
