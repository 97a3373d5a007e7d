namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="MachineLearningResultColumnEntity"/> class.
    /// </summary>
    public class MachineLearningResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the machine learning column type of the <see cref="MachineLearningResultColumnEntity"/>.
        /// </summary>
        /// <value>The column type.</value>
        public MachineLearningColumnDal ColumnType { get; set; }
    }
}
