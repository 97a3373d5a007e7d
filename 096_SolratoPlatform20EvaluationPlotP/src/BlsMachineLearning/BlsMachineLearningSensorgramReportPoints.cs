/*
 * Builds the full list of report point markers for a sensorgram chart and assigns it to the chart
 * in one step. Report point types come from the visible axes whose source is a report point, and
 * markers are created for every curve and each such type. When the settings show reference curves,
 * each curve with a reference curve can add one extra marker. That marker is built from the
 * reference curve after it passes through the adjustment handler. The chart's previous report
 * points are replaced, not merged.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsMachineLearningSensorgramReportPoints : ISensorgramCurveAdorner
    {
        private readonly AxisSettingsViewModel _chartAxisSettings;
        private readonly IMachineLearningChartSettings _machineLearningChartSettings;
        private readonly IReferenceCurveProvider _referenceCurveProvider;
        private readonly CurveAdjustmentModelHandler _adjustmentModelHandler;

        public BlsMachineLearningSensorgramReportPoints(AxisSettingsViewModel chartAxisSettings, IMachineLearningChartSettings machineLearningChartSettings, IReferenceCurveProvider referenceCurveProvider, CurveAdjustmentModelHandler adjustmentModelHandler)
        {
            _chartAxisSettings = chartAxisSettings;
            _machineLearningChartSettings = machineLearningChartSettings;
            _referenceCurveProvider = referenceCurveProvider;
            _adjustmentModelHandler = adjustmentModelHandler;
        }

        public void Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves)
        {
            var reportPoints = new List<IChartReportPoint>();

            // Only axes that are visible and driven by a report point take part. If just the
            // bottom axis qualifies, its selected report point is the only type used; if none
            // qualify, no standard markers are produced.
            var xAxes = new List<AxisViewModel>()
            {
                _chartAxisSettings.LeftAxisViewModel,
                _chartAxisSettings.BottomAxisViewModel,
                _chartAxisSettings.RightAxisViewModel
            } .Where(s => s.Visible && s.AxisSource == AxisSource.ReportPoint);

            var reportPointTypes = xAxes.Select(chartSettings => chartSettings.SelectedReportPoint).ToList();
            // The curves are materialised once because they are walked twice: once for standard
            // markers and once for reference curves.
            var curveList = curves.ToList();

            foreach (var curveModel in curveList)
            {
                foreach (var reportPointType in reportPointTypes)
                {
                    reportPoints.AddRange(SensorgramReportPoint.CreateSensorgramReportPoints(
                        reportPointType, curveModel, true, false));
                }
            }

            var isShowingReferenceCurves = _machineLearningChartSettings.ShowReferenceCurves;
            if (isShowingReferenceCurves)
            {
                var reportPointViewModelRange = new List<IChartReportPoint>();
                foreach (var curveModel in curveList)
                {
                    // The provider may be null. The null-conditional call then yields null and the
                    // curve is skipped.
                    var referenceCurve = _referenceCurveProvider?.GetReferenceCurve(curveModel);
                    if (referenceCurve != null)
                    {
                        var gettingReferenceCurve = ChartCurves.MachineLearningReferenceCurve.GetReferenceCurve(referenceCurve, _adjustmentModelHandler);
                        var adjustmentViewModel = new MachineLearningReferenceCurveReportPoint();
                        // A marker is added only when the adjusted reference curve exists and a
                        // report point range could be placed on it. Otherwise the curve
                        // contributes nothing.
                        if (gettingReferenceCurve != null &&
                            adjustmentViewModel.CreateCurveRange(gettingReferenceCurve)) { reportPointViewModelRange.Add(adjustmentViewModel); }
                    }
                }

                reportPoints.AddRange(reportPointViewModelRange);
            }

            chart.ReportPoints = reportPoints;
        }
    }
}
