/*
 * Blank subtraction settings for kinetics and affinity: the mode, a flag for keeping the
 * subtraction within a ligand, and the blank subtraction settings entity from the common
 * namespace.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        public bool IsKeepWithinLigand { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
