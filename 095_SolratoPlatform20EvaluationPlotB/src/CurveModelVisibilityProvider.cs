/*
 * Decides whether a curve is shown: every curve is visible while excluded data is shown; otherwise
 * only curves the marker provider reports as included are visible.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public sealed class CurveModelVisibilityProvider : ICurveModelVisibilityProvider
    {
        private readonly IEvaluationItemGuiState _guiState;

        private readonly IMarkerProvider _markerProvider;

        public CurveModelVisibilityProvider(IEvaluationItemGuiState guiState, IMarkerProvider markerProvider)
        {
            _guiState = guiState;
            _markerProvider = markerProvider;
        }

        public bool IsVisible(ICurveModel curveModel)
        {
            if (!_guiState.IsExcludedDataShown)
            {
                return _markerProvider.Included(curveModel);
            }

            return true;
        }
    }
}
