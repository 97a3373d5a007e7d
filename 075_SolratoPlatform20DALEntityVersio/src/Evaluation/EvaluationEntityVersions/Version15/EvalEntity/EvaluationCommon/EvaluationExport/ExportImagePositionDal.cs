namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
  /// <summary>
  /// Defines thumbnails layout placement
  /// </summary>
  public enum ExportImagePositionDal
  {
    /// <summary>
    /// Image appears in one row.
    /// </summary>
    OneRow,

    /// <summary>
    /// Image appears in multiple rows.
    /// </summary>
    MultipleRows,

    /// <summary>
    /// Image appears in a table column.
    /// </summary>
    TableColumn
  }
}
