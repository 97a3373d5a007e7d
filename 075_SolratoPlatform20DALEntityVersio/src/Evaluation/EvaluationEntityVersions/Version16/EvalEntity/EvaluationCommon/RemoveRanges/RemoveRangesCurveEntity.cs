namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges
{
    using System.Collections.Generic;

    /// <summary>
    /// Ranges removed from one curve, identified by CurveKey.
    /// </summary>
    public class RemoveRangesCurveEntity
    {
        public string CurveKey { get; set; }               // Corresponds to a curve for a chip spot (in theory this is the same as channel, flowcell, cycle and concentration)
        public List<RangeEntity> RemovedRanges { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
