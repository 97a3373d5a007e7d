/*
 * Code-behind for the marker assignment view; its constructor only calls InitializeComponent to
 * load the markup.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Views
{
    /// <summary>
    ///     Interaction logic for MarkerAssignmentView.xaml
    /// </summary>
    public partial class MarkerAssignmentView : UserControl
    {
        public MarkerAssignmentView()
        {
            InitializeComponent();
        }
    }
}
