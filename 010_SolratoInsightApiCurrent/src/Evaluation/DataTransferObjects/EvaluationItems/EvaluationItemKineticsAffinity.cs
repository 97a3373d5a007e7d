/*
 * Kinetics and affinity part of an evaluation item. It holds two single base CurveGroup values,
 * OnOffRateCurveGroup and KdCurveGroup, next to a list of KineticsAffinityCurveGroup and
 * KineticsAffinitySettings. None of these is created here.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Versioning;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItemKineticsAffinity
    {
        public CurveGroup OnOffRateCurveGroup { get; set; }
        public CurveGroup KdCurveGroup { get; set; }
        public List<KineticsAffinityCurveGroup> CurveGroups { get; set; }
        public KineticsAffinitySettings Settings { get; set; }
    }
}
