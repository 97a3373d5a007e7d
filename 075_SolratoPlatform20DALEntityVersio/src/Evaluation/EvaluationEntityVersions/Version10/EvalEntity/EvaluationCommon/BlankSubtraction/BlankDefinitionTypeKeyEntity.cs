using System;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Identifies the blanks by definition type, solution and concentration.
    /// </summary>
    public class BlankDefinitionTypeKeyEntity
    {
        /// <summary>
        /// Gets or sets the type of the blank definition.
        /// </summary>
        /// <value>
        /// The type of the blank definition.
        /// </value>
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        /// <value>
        /// The solution.
        /// </value>
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ignore solution.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is ignore solution; otherwise, <c>false</c>.
        /// </value>
        public bool IsIgnoreSolution { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>
        /// The concentration.
        /// </value>
        public float Concentration { get; set; }
    }
}
