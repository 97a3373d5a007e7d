/*
 * Wraps the shared blank subtraction settings together with a kinetics/affinity mode and an
 * IsKeepWithinLigand flag; the mode and the flag sit beside the wrapped settings, not inside them.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }
        public bool IsKeepWithinLigand { get; set; }
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
