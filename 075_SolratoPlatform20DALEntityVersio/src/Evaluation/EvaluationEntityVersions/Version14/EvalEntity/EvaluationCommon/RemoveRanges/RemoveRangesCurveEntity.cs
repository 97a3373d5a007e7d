/*
 * Records the removed ranges for one curve, found by its string key, together with a flag for
 * removing the range around an injection.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RemoveRangesCurveEntity
    {        
        public string CurveKey { get; set; }
        public List<RangeEntity> RemovedRanges { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
