/*
 * A step described by its name and purpose; EditedStepEntity holds two of these, for the old and
 * the new values.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;

public class StepEntity
{
    public string Name { get; set; }
    public StepPurposeTypeDal Purpose { get; set; }
}
