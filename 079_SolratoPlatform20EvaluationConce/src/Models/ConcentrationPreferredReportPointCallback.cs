/*
 * Answers IPreferredReportPointCallback queries by passing through live state: the curves
 * currently in the sensorgram set and the report point that the provider has selected at the time
 * of the call.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    internal class ConcentrationPreferredReportPointCallback : IPreferredReportPointCallback
    {
        private readonly SelectableCurves _sensorgramCurves;
        private readonly ISelectedReportPointProvider _selectedReportPointProvider;

        public ConcentrationPreferredReportPointCallback(SelectableCurves sensorgramCurves, ISelectedReportPointProvider selectedReportPointProvider)
        {
            _sensorgramCurves = sensorgramCurves;
            _selectedReportPointProvider = selectedReportPointProvider;
        }

        public IEnumerable<ICurveModel> CurrentCurves()
        {
            // Read on each call rather than captured, so later SetValues calls on this set are
            // reflected.
            return _sensorgramCurves.Values;
        }

        public ReportPointDataModelKey SelectedReportPoint()
        {
            return _selectedReportPointProvider.SelectedReportPoint;
        }
    }
}
