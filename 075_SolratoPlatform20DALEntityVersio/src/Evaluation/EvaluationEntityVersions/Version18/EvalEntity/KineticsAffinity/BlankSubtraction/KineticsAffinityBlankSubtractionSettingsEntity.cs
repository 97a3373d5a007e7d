/*
 * Kinetics and affinity blank subtraction settings: a subtraction mode, a keep-within-ligand flag
 * and the shared blank subtraction settings object.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.BlankSubtraction;

public class KineticsAffinityBlankSubtractionSettingsEntity
{
    public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

    public bool IsKeepWithinLigand { get; set; }

    public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
}
