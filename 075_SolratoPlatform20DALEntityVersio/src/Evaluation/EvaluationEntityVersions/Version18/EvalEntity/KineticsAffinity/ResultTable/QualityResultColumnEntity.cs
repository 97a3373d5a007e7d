namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
  /// <summary>
  /// Represents the <see cref="QualityResultColumnEntity"/> class.
  /// </summary>
  public class QualityResultColumnEntity : ResultColumnEntity
  {
    /// <summary>
    /// Gets or sets the type of the column.
    /// </summary>
    /// <value>The type of the column.</value>
    public QualityColumnDal ColumnType { get; set; }
  }
}
