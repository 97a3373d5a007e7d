namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the source of a plot axis
  /// </summary>
  public enum AxisSourceDal
  {
    /// <summary>
    /// Axis values come from a report point.
    /// </summary>
    ReportPoint,
    /// <summary>
    /// Axis values come from a table column.
    /// </summary>
    TableColumn,
    /// <summary>
    /// Axis values combine report point and table column sources.
    /// </summary>
    Combined
  }
}
