namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Column definition for a result table column that is related to fitting quality.
    /// </summary>
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The enum value alone identifies the quality measure.
        /// </summary>
        public QualityColumnDal ColumnType { get; set; }
    }
}
