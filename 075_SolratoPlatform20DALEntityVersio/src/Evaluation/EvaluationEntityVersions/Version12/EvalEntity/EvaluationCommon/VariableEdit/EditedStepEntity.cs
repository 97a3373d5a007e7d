using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Changes made to one step
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class EditedStepEntity
    {
        /// <summary>
        /// The id of the run in which the editing was done
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public Guid RunId { get; set; }

        /// <summary>
        /// The step that has been edited
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public StepEntity Original { get; set; }

        /// <summary>
        /// The edited step 
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public StepEntity NewValue { get; set; }
    }
}
