/*
 * Groups the blank subtraction options for a kinetics or affinity series: a mode, a
 * keep-within-ligand flag and a nested shared blank subtraction settings object.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        public bool IsKeepWithinLigand { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
