/*
 * Holds kinetics settings for one curve: its key, the ranges removed from it, and whether a range
 * around the injection is removed.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "MemberCanBeInternal")]
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }

        public List<RangeEntity> RemovedRanges { get; set; }

        public bool RemoveRangeAroundInject { get; set; }
    }
}
