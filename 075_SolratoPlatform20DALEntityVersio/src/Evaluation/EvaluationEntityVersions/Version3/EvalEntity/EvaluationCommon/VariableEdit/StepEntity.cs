/*
 * A step's name and StepPurposeTypeDal purpose; EditedStepEntity holds an original and a new
 * StepEntity.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
{
    public class StepEntity
    {
        public string Name { get; set; }
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
