using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges
{
    /// <summary>
    /// Removed ranges for one curve, identified by its curve key.
    /// </summary>
    public class RemoveRangesCurveEntity
    {

        public string CurveKey
        { get; set; }

        /// <summary>
        /// May be null or empty when no range was removed for the curve.
        /// </summary>
        public List<RangeEntity> RemovedRanges
        { get; set; }

        /// <summary>
        /// Read-only parameter telling if the range is removed automatically around all injections (alpha behavior)
        /// </summary>
        public bool RemoveRangeAroundInject
        { get; set; }
    }


    /// <summary>
    /// Container for the per-curve removed range lists.
    /// </summary>
    public class RemoveRangesCurveSetEntity
    {
        public List<RemoveRangesCurveEntity > Items
        { get; set; }
    }
}
