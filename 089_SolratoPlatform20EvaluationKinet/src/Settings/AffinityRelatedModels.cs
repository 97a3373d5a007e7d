/*
 * Groups the four models an affinity chart works with: curve marker assignments, chart settings,
 * caption and the range settings for all series, each fixed once at construction and exposed only
 * through getters.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	public class AffinityRelatedModels
	{
		public CurveMarkerAssignmentModel MarkerAssignments { get; }
		public ChartSettingsModel Settings { get; }
		public ChartCaptionModel Caption { get; }
		public AffinityRangeAllSeriesSettingsModel AffinityRangeAllSeriesSettings { get; }

		/// <summary>
		/// Stores each argument unchanged and does no null checks.
		/// </summary>
		public AffinityRelatedModels(
			CurveMarkerAssignmentModel markerAssignments,
			ChartSettingsModel settings,
			ChartCaptionModel caption,
			AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettings)
		{
			MarkerAssignments = markerAssignments;
			Settings = settings;
			Caption = caption;
			AffinityRangeAllSeriesSettings = affinityRangeAllSeriesSettings;
		}
	}
}
