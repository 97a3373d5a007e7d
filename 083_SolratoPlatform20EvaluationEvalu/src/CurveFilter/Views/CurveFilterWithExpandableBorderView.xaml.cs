/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Views
{
    public partial class CurveFilterWithExpandableBorderView : UserControl
    {
        public CurveFilterWithExpandableBorderView()
        {
            InitializeComponent();
        }
    }
}
