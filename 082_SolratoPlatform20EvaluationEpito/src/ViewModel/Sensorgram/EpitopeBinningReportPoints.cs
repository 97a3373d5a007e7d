/*
 * Supplies a sensorgram chart's report points, combining the standard report point markers with
 * one boundary report point for each curve. Boundary points use the left and right positions of
 * the boundary model as they are when the points are applied.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningReportPoints : ISensorgramCurveAdorner
    {
        private readonly EpitopeBinningBoundaryModel _model;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly SensorgramReportPoints _standardReportPoints;

        public EpitopeBinningReportPoints(EpitopeBinningBoundaryModel model, ShowReportPointChoicesModel showReportPointChoiceModel, IShowHideMarkersCallback showHideMarkersCallback)
        {
            _model = model;
            _standardReportPoints = new SensorgramReportPoints(showReportPointChoiceModel, showHideMarkersCallback);
            _showHideMarkersCallback = showHideMarkersCallback;
        }

        public void Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves)
        {
            // Materialized once because the curves are read twice: by the standard markers and by
            // the boundary loop.
            var curveList = curves.ToList();
            ApplyBoundaryReportPoints(chart, curveList);
        }

        private void ApplyBoundaryReportPoints(SensorgramChartViewModel chart, List<ICurveModel> curves)
        {
            // Standard markers come first, then a boundary point for each curve not hidden as
            // excluded.
            var list = _standardReportPoints.CreateReportPointMarkers(curves);
            foreach (var curve in curves)
            {
                var reportPoint = ReportPoint(curve);
                if (reportPoint != null)
                {
                    list.Add(reportPoint);
                }
            }
            // Replaces the chart's whole report point list instead of adding to it.
            chart.ReportPoints = list;
        }

        /// <summary>
        /// Uses the model's current positions and the callback's excluded-data flag; it may return
        /// null.
        /// </summary>
        public EpitopeBinningReportPoint ReportPoint(ICurveModel curve)
        {
            return EpitopeBinningReportPoint.CreateReportPoint(_model.LeftPosition, _model.RightPosition, curve, _showHideMarkersCallback.IsExcludedDataShown);
        }

    }
}
