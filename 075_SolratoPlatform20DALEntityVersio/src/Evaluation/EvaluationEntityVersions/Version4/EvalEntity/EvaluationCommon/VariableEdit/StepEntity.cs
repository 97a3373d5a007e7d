/*
 * Holds a step name and a purpose value of StepPurposeTypeDal.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit
{
    public class StepEntity
    {
        public string Name { get; set; }
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
