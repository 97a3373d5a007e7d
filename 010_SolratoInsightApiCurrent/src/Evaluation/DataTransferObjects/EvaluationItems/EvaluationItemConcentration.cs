/*
 * Concentration part of an evaluation item: its ConcentrationCurveGroup list and
 * ConcentrationSettings. It is reached through EvaluationItemTypeSpecific.Concentration,
 * separately from the item's general CurveGroups.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.Concentration;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItemConcentration
    {
        public List<ConcentrationCurveGroup> CurveGroups { get; set; }
        public ConcentrationSettings Settings { get; set; }
    }
}
