/*
 * Stores the kinetics/affinity blank subtraction choices: a mode value, a keep-within-ligand flag
 * and a nested general settings entity. No defaults are set, so the nested entity stays null until
 * it is assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }
        public bool IsKeepWithinLigand { get; set; }
        /// <summary>
        /// Entity containing general blank subtraction information.
        /// </summary>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
