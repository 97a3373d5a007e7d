/*
 * Pairs the curve marker assignments with the on/off rate model; the constructor sets both, and
 * they are read-only afterwards.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	public class OnOffRelatedModels
	{
		public CurveMarkerAssignmentModel MarkerAssignments { get; }
		public OnOffRateModel Model { get; }

		public OnOffRelatedModels(
			CurveMarkerAssignmentModel markerAssignments,
			OnOffRateModel model)
		{
			MarkerAssignments = markerAssignments;
			Model = model;
		}
	}
}
