namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
  /// <summary>
  /// Represents the <see cref="GeneralResultColumnEntity"/> class.
  /// </summary>
  public class GeneralResultColumnEntity : ResultColumnEntity
  {
    /// <summary>
    /// Gets or sets the type of the column.
    /// </summary>
    /// <value>The type of the column.</value>
    public GeneralColumnDal ColumnType { get; set; }
  }
}
