using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	/// <summary>
	/// Groups the models behind the blank chart.
	/// </summary>
	public class BlankRelatedModels
	{
		public SelectableCurves Curves { get; }
		public CurveMarkerAssignmentModel MarkerAssignments { get; }
		public ChartSettingsModel Settings { get; }
		public ChartCaptionModel Caption { get; }
		/// <summary>
		/// Because marker can be assigned to series with the 'Set to fit'-Button this must be separated from
		/// SampleMarkerAssignments. Fit-marker should only be visible in the 'Fit'-chart but no in the 'Sample'-chart.
		/// </summary>
		public CurveMarkerAssignmentModel TableMarkerAssignments { get; }

		public BlankRelatedModels(
			SelectableCurves curves,
			CurveMarkerAssignmentModel markerAssignments,
			ChartSettingsModel settings,
			ChartCaptionModel caption,
			CurveMarkerAssignmentModel tableMarkerAssignments)
		{
			Curves = curves;
			MarkerAssignments = markerAssignments;
			Settings = settings;
			Caption = caption;
			TableMarkerAssignments = tableMarkerAssignments;
		}
	}
}
