using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	/// <summary>
	/// Groups the models behind the sample chart.
	/// </summary>
	public class SampleRelatedModels
	{
		public SelectableCurves Curves { get; }
		public CurveMarkerAssignmentModel MarkerAssignments { get; }
		public ChartSettingsModel Settings { get; }
		public ChartCaptionModel Caption { get; }
		/// <summary>
		/// Only this chart type carries axis range settings among the grouped models.
		/// </summary>
		public SampleChartRangesModel ChartRanges { get; }
		/// <summary>
		/// Because marker can be assigned to series with the 'Set to fit'-Button this must be separated from
		/// SampleMarkerAssignments. Fit-marker should only be visible in the 'Fit'-chart but no in the 'Sample'-chart.
		/// </summary>
		public CurveMarkerAssignmentModel TableMarkerAssignments { get; }

		public SampleRelatedModels(
			SelectableCurves curves,
			CurveMarkerAssignmentModel markerAssignments,
			ChartSettingsModel settings,
			ChartCaptionModel caption,
			SampleChartRangesModel chartRanges,
			CurveMarkerAssignmentModel tableMarkerAssignments)
		{
			Curves = curves;
			MarkerAssignments = markerAssignments;
			Settings = settings;
			Caption = caption;
			ChartRanges = chartRanges;
			TableMarkerAssignments = tableMarkerAssignments;
		}
	}
}
