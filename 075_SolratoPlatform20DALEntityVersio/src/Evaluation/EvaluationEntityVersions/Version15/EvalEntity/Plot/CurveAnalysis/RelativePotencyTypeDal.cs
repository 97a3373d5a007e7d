namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Specifies how relative potency is expressed
  /// </summary>
  public enum RelativePotencyTypeDal
  {
    /// <summary>
    /// Relative potency given as a plain factor.
    /// </summary>
    Factor,
    Logarithmic,
    /// <summary>
    /// Factor given as a percentage.
    /// </summary>
    FactorPercent
  }
}
