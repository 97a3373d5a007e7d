/*
 * Adds report point markers to a sensorgram chart for the report points selected on the chart's
 * visible axes whose source is report points. Each curve is paired with each such report point
 * key, and the chart's list of report points is replaced with the result.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class SensorgramLightReportPoints : ISensorgramCurveAdorner
    {
        private readonly AxisSettingsViewModel _chartAxisSettings;

        public SensorgramLightReportPoints(AxisSettingsViewModel chartAxisSettings)
        {
            _chartAxisSettings = chartAxisSettings;
        }

        public void Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves)
        {
            List<IChartReportPoint> reportPoints = new List<IChartReportPoint>();

            // Only the left, bottom and right axes are considered, and only when visible with
            // report points as their source.
            IEnumerable<AxisViewModel> axisChartSettingsToAnnotate = new List<AxisViewModel>
                {
                    _chartAxisSettings.LeftAxisViewModel,
                    _chartAxisSettings.BottomAxisViewModel,
                    _chartAxisSettings.RightAxisViewModel
                }.Where(s => s.Visible && s.AxisSource == AxisSource.ReportPoint);

            List<ReportPointDataModelKey> reportPointsKeyToAnnotate = axisChartSettingsToAnnotate
                .Select(chartSettings => chartSettings.SelectedReportPoint).ToList();

            // Every curve is paired with every key: 3 curves and 2 annotated axes give 6 creation
            // calls.
            foreach (ICurveModel curveModel in curves)
            {
                foreach (ReportPointDataModelKey key in reportPointsKeyToAnnotate)
                {
                   reportPoints.AddRange(SensorgramReportPoint.CreateSensorgramReportPoints(key, curveModel, true, true));
                }
            }

            // The whole list is replaced, so when no axis qualifies or no curves are passed, the
            // chart ends up with an empty list.
            chart.ReportPoints = reportPoints;
        }
    }
}
