namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment
{
  /// <summary>
  /// Specifies the response types used for report point adjustment
  /// </summary>
  public enum AdjustmentResponseTypeDal
  {
    /// <summary>
    /// Adjustment can use relative response or slope.
    /// </summary>
    RelativeResponse,
    Slope
  }
}
