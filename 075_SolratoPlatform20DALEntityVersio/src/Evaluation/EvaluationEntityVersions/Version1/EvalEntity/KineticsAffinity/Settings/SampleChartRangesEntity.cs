/*
 * Three flags for sample chart ranges: whether the cycle must match, whether the channel must
 * match, and whether a range around an injection is removed. All three default to false.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class SampleChartRangesEntity
    {
        public bool MatchCycle { get; set; }
        public bool MatchChannel { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
