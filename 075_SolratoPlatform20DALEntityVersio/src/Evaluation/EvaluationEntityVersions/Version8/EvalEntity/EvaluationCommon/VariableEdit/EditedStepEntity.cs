/*
 * Records a step edit in one run as its original and new step values.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }
        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }
}
