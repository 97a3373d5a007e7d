namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    using Enums;

    /// <summary>
    /// Entity containing info about a step
    /// </summary>
    public class StepEntity
    {
        /// <summary>
        /// Step Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Step Purpose
        /// </summary>
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
