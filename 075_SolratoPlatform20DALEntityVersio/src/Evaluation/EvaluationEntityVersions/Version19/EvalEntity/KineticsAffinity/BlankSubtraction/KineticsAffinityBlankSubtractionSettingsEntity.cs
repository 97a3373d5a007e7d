/*
 * Blank subtraction settings for kinetics and affinity, holding the mode, a keep-within-ligand
 * flag and the shared blank subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        public bool IsKeepWithinLigand { get; set; }

        /// <summary>
        /// The type name is qualified to select the class from EvaluationCommon.BlankSubtraction.
        /// </summary>
        public EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
