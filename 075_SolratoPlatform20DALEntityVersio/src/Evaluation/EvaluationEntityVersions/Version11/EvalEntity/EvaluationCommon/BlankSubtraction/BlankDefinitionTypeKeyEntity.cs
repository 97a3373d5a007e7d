namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Key that picks blank definitions by type, solution and concentration. When IsIgnoreSolution
    /// is true, Solution is not part of the match.
    /// </summary>
    public class BlankDefinitionTypeKeyEntity
    {
        /// <summary>
        /// Gets or sets the BlankDefinitionType
        /// </summary>
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        /// <summary>
        /// Gets or sets the Solution
        /// </summary>
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets whether Solution should be ignored
        /// </summary>
        public bool IsIgnoreSolution { get; set; }

        /// <summary>
        /// Gets or sets/sets the Concentration
        /// </summary>
        public float Concentration { get; set; }
    }
}
