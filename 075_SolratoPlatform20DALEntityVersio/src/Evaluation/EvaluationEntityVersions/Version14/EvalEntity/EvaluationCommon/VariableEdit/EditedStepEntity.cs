/*
 * Records one step edit in a run: the original step and its new value.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }
        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }
}
