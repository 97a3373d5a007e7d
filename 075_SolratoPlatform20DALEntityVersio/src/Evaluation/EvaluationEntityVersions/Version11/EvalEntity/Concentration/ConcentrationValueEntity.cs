namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing measured or calculated concentration result
    /// </summary>
    public class ConcentrationValueEntity
    {
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public float? Value { get; set; }

        /// <summary>
        /// Gets or sets the type
        /// </summary>
        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
