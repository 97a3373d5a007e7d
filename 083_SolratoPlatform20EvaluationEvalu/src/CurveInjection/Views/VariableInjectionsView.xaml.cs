/*
 * Code-behind for a WPF UserControl whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Views
{
    public partial class VariableInjectionsView : UserControl
    {
        public VariableInjectionsView()
        {
            InitializeComponent();
        }
    }
}
