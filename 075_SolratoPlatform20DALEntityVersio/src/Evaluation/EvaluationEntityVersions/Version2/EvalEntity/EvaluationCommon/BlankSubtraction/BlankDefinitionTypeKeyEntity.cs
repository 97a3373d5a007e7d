namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Class representing BlankDefinitionType.
    /// This Entity enables correct blank subtraction setting persistence,
    /// since it supports the replacement of counter by concentration when blank definition type is changed.
    /// </summary>
    public class BlankDefinitionTypeKeyEntity
    {
        /// <summary>
        /// Gets or sets the type of the blank definition type.
        /// </summary>
        /// <value>
        /// The type of the blank definition type.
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
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>
        /// The concentration.
        /// </value>
        public float Concentration { get; set; }
    }
}
