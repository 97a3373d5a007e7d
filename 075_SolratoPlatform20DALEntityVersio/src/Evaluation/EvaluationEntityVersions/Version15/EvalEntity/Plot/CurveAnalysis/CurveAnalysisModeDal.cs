namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Specifies the curve analysis modes
  /// </summary>
  public enum CurveAnalysisModeDal
  {
    /// <summary>
    /// No curve analysis is performed.
    /// </summary>
    None,
    /// <summary>
    /// Parallel line analysis.
    /// </summary>
    Pla,
    Ec50
  }
}
