using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Edited Step Entity. Handles all the edited step information
    /// </summary>
    public class EditedStepEntity
    {
        /// <summary>
        /// Gets or sets runId.
        /// </summary>
        public Guid RunId { get; set; }
        /// <summary>
        /// Gets or sets original step.
        /// </summary>
        public StepEntity Original { get; set; }
        /// <summary>
        /// Gets or sets newValue step.
        /// </summary>
        public StepEntity NewValue { get; set; }
    }
}
