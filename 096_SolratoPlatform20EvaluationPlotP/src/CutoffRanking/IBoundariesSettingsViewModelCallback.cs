/*
 * Receives boundary settings notifications: showing a boundaries view model in a table or hiding
 * it, boundary and binding level changes, ranking mode changes, and reference line response
 * changes for a given boundary line.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public interface IBoundariesSettingsViewModelCallback
    {
        void ShowTable(object boundariesViewModel);

        void HideTable();

        void BoundaryChanged();

        void BoundaryChangedFromReferenceLine();

        void BoundaryUpdated();

        void BindingLevelUpdated();

        void RankingModeChangedHandler();

        void UpdateAfterRefLineResponseChanged(IBoundaryLineViewModel boundaryViewModel);
    }
}
