/*
 * Pairs a step's previous value with its new value for one run.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }
        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }
}
