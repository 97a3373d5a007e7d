namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Represents the BlankDefinitionTypeKeyEntity.
    /// </summary>
    public class BlankDefinitionTypeKeyEntity
    {
        /// <summary>
        /// Gets or sets the BlankDefinitionTypeDal.
        /// </summary>
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets a value whether the solution should be ignored.
        /// </summary>
        public bool IsIgnoreSolution { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        public float Concentration { get; set; }
    }
}
