/*
 * Persisted blank-subtraction settings for one kinetics/affinity series: a mode value, a
 * keep-within-ligand flag, and the shared blank-subtraction settings object it wraps.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }
        public bool IsKeepWithinLigand { get; set; }
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
