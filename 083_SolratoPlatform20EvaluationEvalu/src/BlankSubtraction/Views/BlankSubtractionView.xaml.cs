/*
 * Code-behind for the blank subtraction view that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Views
{
    public partial class BlankSubtractionView : UserControl
    {
        public BlankSubtractionView()
        {
            InitializeComponent();
        }
    }
}
