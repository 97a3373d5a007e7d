/*
 * Recomputes subtracted curve groups and shows blank subtraction columns for the curve subtraction
 * view. UpdateSubtractedCurveGroupsAndSetCurrentCurves updates the model first, because
 * CurrentCurvesUpdater then resets curves from it and redraws the chart and table rows. Initialize
 * supplies all collaborators and must run before either method.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
    public sealed class CurveSubtractionUpdater : ICurveSubtractionUpdater
    {
        private SensorgramModel _sensorgramModel;
        private SensorgramCurveSubtractionViewModel _curveSubtractionViewModel;
        private DashboardTableViewModel _dashboardTableViewModel;
        private CurrentCurvesUpdater _currentCurvesUpdater;

        public void Initialize(
            SensorgramModel sensorgramModel,
            SensorgramCurveSubtractionViewModel curveSubtractionViewModel,
            DashboardTableViewModel dashboardTableViewModel,
            CurrentCurvesUpdater currentCurvesUpdater)
        {
            _sensorgramModel = sensorgramModel;
            _curveSubtractionViewModel = curveSubtractionViewModel;
            _dashboardTableViewModel = dashboardTableViewModel;
            _currentCurvesUpdater = currentCurvesUpdater;
        }

        void ICurveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves() 
            => UpdateSubtractedCurveGroupsAndSetCurrentCurves();

        void ICurveSubtractionUpdater.UpdateBlankSubtractionColumns() => UpdateBlankSubtractionColumns();

        /// <summary>
        /// Public so ExternalChangesUpdater and MarkerChangesUpdater can call it on the concrete
        /// type; thumbnails are not touched here, so those callers repopulate them afterwards.
        /// </summary>
        public void UpdateSubtractedCurveGroupsAndSetCurrentCurves()
        {
            _sensorgramModel.UpdateSubtractedCurveGroups();

            _currentCurvesUpdater.UpdateCurrentCurves();
        }

        private void UpdateBlankSubtractionColumns()
        {
            // With subtraction off, the column is left as it is; this method only ever shows it,
            // never hides it.
            if (_curveSubtractionViewModel.CurveSubtractionMode == CurveSubtractionMode.NoSubtraction) return;

            _dashboardTableViewModel.ShowBlankSubtractionColumn();
        }
    }
}
