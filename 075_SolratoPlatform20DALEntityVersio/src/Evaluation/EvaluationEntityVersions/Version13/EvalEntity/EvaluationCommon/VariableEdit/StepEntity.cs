/*
 * A step given by a name and a StepPurposeTypeDal purpose; EditedStepEntity uses it for both the
 * old and the new value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
    public class StepEntity
    {
        public string Name { get; set; }
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
