/*
 * Records a step edit within one run as the step's original and new name and purpose.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }

        public StepEntity Original { get; set; }

        public StepEntity NewValue { get; set; }
    }
}
