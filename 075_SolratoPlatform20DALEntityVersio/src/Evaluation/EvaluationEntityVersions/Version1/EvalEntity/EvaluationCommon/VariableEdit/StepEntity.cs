/*
 * A step described by its name and purpose; EditedStepEntity uses two of these as the before and
 * after values.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit
{
    public class StepEntity
    {
        public string Name { get; set; }
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
