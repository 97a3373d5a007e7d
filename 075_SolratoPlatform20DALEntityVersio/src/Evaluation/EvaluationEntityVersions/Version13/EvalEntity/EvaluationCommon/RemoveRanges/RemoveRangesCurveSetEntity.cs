/*
 * Collection of per-curve removed-range records that together form the removal state of a curve
 * set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RemoveRangesCurveSetEntity
    {
        public List<RemoveRangesCurveEntity> Items { get; set; }
    }
}
