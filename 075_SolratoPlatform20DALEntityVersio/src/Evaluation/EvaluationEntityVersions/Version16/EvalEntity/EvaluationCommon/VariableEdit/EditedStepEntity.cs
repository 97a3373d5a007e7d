namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    using System;

    /// <summary>
    /// Entity containing info about changes to a step
    /// </summary>
    public class EditedStepEntity
    {
        /// <summary>
        /// Run guid
        /// </summary>
        public Guid RunId { get; set; }

        /// <summary>
        /// Original step info
        /// </summary>
        public StepEntity Original { get; set; }

        /// <summary>
        /// New step info
        /// </summary>
        public StepEntity NewValue { get; set; }
    }
}
