/*
 * Holds a group's extrapolated fitted curves as Curve objects; the list stays null until assigned.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity
{
	public class AffinityGuidesGroupData
	{
		public List<Curve> ExtrapolatedFittedCurves { get; set; }
	}
}
