/*
 * A step described by its name and purpose; EditedStepEntity uses it for both the original value
 * and the new value.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit
{
    public class StepEntity
    {
        public String Name { get; set; }
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
