/*
 * Receives boundary notifications. The reference-line and binding-level methods are told which
 * boundary column type changed, while the other methods carry no details.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public interface ICutOffCallback
    {
        void UpdateAfterRefLineResponseChanged();

        void BoundaryUpdated();

        void BoundaryChanged();

        void BoundaryChangedFromReferenceLine(BoundaryColumnType type);

        void BindingLevelUpdated(BoundaryColumnType type);
    }
}
