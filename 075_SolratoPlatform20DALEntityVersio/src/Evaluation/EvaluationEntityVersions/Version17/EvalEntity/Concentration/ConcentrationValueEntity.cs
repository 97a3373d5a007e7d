namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the Concentration.
    /// </summary>
    public class ConcentrationValueEntity
    {
        /// <summary>
        /// Gets or sets the Value of the Concentration.
        /// </summary>
        public float? Value { get; set; }

        /// <summary>
        /// Gets or sets the ValueType of the Concentration.
        /// </summary>
        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
