namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
  /// <summary>
  /// Defines column thumbnail table exporting options
  /// </summary>
  public enum ExportTableColumnOptionDal
  {
    /// <summary>
    /// All available columns should be exported
    /// </summary>
    All,

    /// <summary>
    /// Only currently displayed columns should be exported
    /// </summary>
    CurrentlyDisplayed
  }
}
