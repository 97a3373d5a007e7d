/*
 * Refers to one curve by its string key.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
    }
}
