/*
 * The removed ranges for one curve, identified by string key, plus that curve's own flag for
 * removing the range around injections.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RemoveRangesCurveEntity
    {
        public string CurveKey { get; set; }
        public List<RangeEntity> RemovedRanges { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
