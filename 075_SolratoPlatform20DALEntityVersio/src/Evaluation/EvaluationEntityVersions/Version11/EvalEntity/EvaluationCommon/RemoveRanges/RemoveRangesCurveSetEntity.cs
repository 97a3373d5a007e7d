/*
 * Collects the removed-range entries for each curve. The list is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RemoveRangesCurveSetEntity
    {
        public List<RemoveRangesCurveEntity> Items { get; set; }
    }
}
