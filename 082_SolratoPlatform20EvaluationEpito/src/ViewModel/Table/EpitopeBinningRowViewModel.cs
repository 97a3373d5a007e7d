/*
 * One row of the epitope binning table, wrapping a single curve model. The curve is set once, and
 * the secondary selection flag raises a change notice when set.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    public class EpitopeBinningRowViewModel : PropertyChangedNotifier, IDynamicRowViewModel
    {
        private bool _isSecondarySelected;

        public ICurveModel Curve { get; }

        public bool IsSecondarySelected
        {
            get { return _isSecondarySelected; }
            set { SetAndRaise(value, () => IsSecondarySelected, ref _isSecondarySelected); }
        }

        public EpitopeBinningRowViewModel(ICurveModel curve)
        {
            Curve = curve;
        }
    }
}
