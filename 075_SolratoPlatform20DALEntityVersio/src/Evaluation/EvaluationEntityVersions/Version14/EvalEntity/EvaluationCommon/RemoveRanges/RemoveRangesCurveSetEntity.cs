/*
 * Groups the per-curve removed-range entries; Items stays null unless a caller sets it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RemoveRangesCurveSetEntity
    {
        public List<RemoveRangesCurveEntity> Items { get; set; }
    }
}
