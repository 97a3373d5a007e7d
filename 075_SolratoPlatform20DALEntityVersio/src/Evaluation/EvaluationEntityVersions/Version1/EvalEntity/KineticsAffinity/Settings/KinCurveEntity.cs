/*
 * Records the ranges removed from one curve, found by its key, and whether a range around the
 * injection is also removed.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }

        public List<RangeEntity> RemovedRanges { get; set; }

        public bool RemoveRangeAroundInject { get; set; }
    }
}
