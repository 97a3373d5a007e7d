/*
 * Epitope binning part of an evaluation item: its EpitopeBinningCurveGroup list and
 * EpitopeBinningSettings. It is reached through EvaluationItemTypeSpecific.EpitopeBinning,
 * separately from the item's general CurveGroups.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItemEpitopeBinning
    {
        public List<EpitopeBinningCurveGroup> CurveGroups { get; set; }
        public EpitopeBinningSettings Settings { get; set; }
    }
}
