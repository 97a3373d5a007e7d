/*
 * Records a step edit within one run as the step before and after the change.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }
        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }
}
