/*
 * Bundles the selectable curves, curve marker assignments, chart settings and caption used for the
 * reference chart. The constructor stores each argument unchanged, without null checks, and the
 * getters never replace them.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	public class ReferenceRelatedModels
	{
		public SelectableCurves Curves { get; }
		public CurveMarkerAssignmentModel MarkerAssignments { get; }
		public ChartSettingsModel Settings { get; }
		public ChartCaptionModel Caption { get; }

		public ReferenceRelatedModels(
			SelectableCurves curves,
			CurveMarkerAssignmentModel markerAssignments,
			ChartSettingsModel settings,
			ChartCaptionModel caption)
		{
			Curves = curves;
			MarkerAssignments = markerAssignments;
			Settings = settings;
			Caption = caption;
		}
	}
}
