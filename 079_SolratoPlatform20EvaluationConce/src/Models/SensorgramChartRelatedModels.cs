/*
 * Bundles the sensorgram chart, its settings, selectable curves, marker assignments, chart ranges
 * and alignments so they can be passed as one read-only value.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class SensorgramChartRelatedModels
    {
        public SensorgramChartModel Chart { get; }
        public SensorgramChartSettingsModel ChartSettings { get; }
        public SelectableCurves Curves { get; }
        public CurveMarkerAssignmentModel MarkerAssignments { get; }
        public SensorgramChartRangesModel ChartRanges { get; }
        public AlignmentsModel AlignmentsModel { get; }

        /// <summary>
        /// Stores each argument as given, without null checks or copies, so the instances are
        /// shared with the caller.
        /// </summary>
        public SensorgramChartRelatedModels(
            SensorgramChartModel chart,
            SensorgramChartSettingsModel chartSettings,
            SelectableCurves curves,
            CurveMarkerAssignmentModel markerAssignments,
            SensorgramChartRangesModel chartRanges,
            AlignmentsModel alignmentsModel)
        {
            Chart = chart;
            ChartSettings = chartSettings;
            Curves = curves;
            MarkerAssignments = markerAssignments;
            ChartRanges = chartRanges;
            AlignmentsModel = alignmentsModel;
        }
    }
}
