namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Entity for holding a blank definition type key.
    /// </summary>
    public class BlankDefinitionTypeKeyEntity
    {
        /// <summary>
        /// Gets or sets the blank definition type.
        /// </summary>
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        /// <summary>
        /// Gets or sets the solution in case of <see cref="BlankDefinitionTypeDal.Solution"/>.
        /// </summary>
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution should be ignored or not
        /// in case of <see cref="BlankDefinitionTypeDal.Solution"/>.
        /// </summary>
        public bool IsIgnoreSolution { get; set; }

        /// <summary>
        /// Gets or sets the concentration
        /// in case of <see cref="BlankDefinitionTypeDal.Solution"/>.
        /// </summary>
        public float Concentration { get; set; }
    }
}
