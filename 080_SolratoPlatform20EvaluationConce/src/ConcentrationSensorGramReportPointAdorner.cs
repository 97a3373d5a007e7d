using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    /// <summary>
    /// Puts report points on a sensorgram chart for the report point selected in the concentration
    /// model.
    /// </summary>
    internal class ConcentrationSensorgramReportPointAdorner : ISensorgramCurveAdorner
    {
        private readonly ConcentrationModel _model;

        internal ConcentrationSensorgramReportPointAdorner(ConcentrationModel model)
        {
            _model = model;
        }

        /// <summary>
        /// The selected report point is read once per call. The points made for each curve are
        /// flattened into one list that replaces the chart's ReportPoints.
        /// </summary>
        public void Apply(SensorgramChartViewModel chart, System.Collections.Generic.IEnumerable<EvaluationManagement.CurveLogic.ICurveModel> curves)
        {
            var reportPoint = _model.SelectedReportPoint;
            chart.ReportPoints = curves.SelectMany(curve => SensorgramReportPoint.CreateSensorgramReportPoints(reportPoint, curve, true, true)).ToList();
        }
    }
}
