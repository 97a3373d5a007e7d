/*
 * An edit of one run's step, keeping the step before and after the change.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }

        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }
}
