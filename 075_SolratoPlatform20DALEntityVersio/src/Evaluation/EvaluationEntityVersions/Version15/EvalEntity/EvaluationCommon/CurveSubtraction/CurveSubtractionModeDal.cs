namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction
{
  /// <summary>
  /// Specifies the possible curve subtraction modes
  /// </summary>
  public enum CurveSubtractionModeDal
  {
    /// <summary>
    /// No subtraction shall be performed on curves
    /// </summary>
    NoSubtraction,

    /// <summary>
    /// All curves shall be subtracted by blank definitions
    /// </summary>
    SubtractBlankDefinition,

    /// <summary>
    /// All curves shall be subtracted by curves within the same cycle
    /// </summary>
    SubtractCycle
  }
}
