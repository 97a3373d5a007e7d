/*
 * Names a step and gives its purpose type; EditedStepEntity holds two of these, one before the
 * edit and one after it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class StepEntity
    {
        public string Name { get; set; }
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
