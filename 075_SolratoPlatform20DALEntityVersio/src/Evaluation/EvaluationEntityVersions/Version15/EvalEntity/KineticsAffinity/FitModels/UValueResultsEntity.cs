namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Serialization partner for the <see cref="UValueResults"/> entity.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="UValueResults"/> changes.
    /// An instance of this class is persisted by the <see cref="FitResultsEntity"/>.
    /// </summary>	
    public class UValueResultsEntity
    {
        /// <summary>
        /// Gets or sets the UValue status.
        /// </summary>
        public UValueStatusDal Status { get; set; }

        /// <summary>
        /// Gets or sets the UValue direction.
        /// </summary>
        public UValueDirectionDal Direction { get; set; }

        /// <summary>
        /// Gets or sets the UValue value.
        /// </summary>
        public double? UValue { get; set; }
    }
}
