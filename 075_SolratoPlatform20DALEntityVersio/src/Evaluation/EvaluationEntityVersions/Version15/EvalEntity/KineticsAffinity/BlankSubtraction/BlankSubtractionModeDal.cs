namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.BlankSubtraction
{
  /// <summary>
  /// Specifies the possible blank subtraction modes
  /// </summary>
  public enum BlankSubtractionModeDal
  {
    /// <summary>
    /// No subtraction shall be performed on curves
    /// </summary>
    NoSubtraction,

    /// <summary>
    /// All curves shall be subtracted by blank definitions with the same sample solution
    /// </summary>
    SubtractSameSolutionBlanks,

    /// <summary>
    /// All curves shall be subtracted by blank definitions within the search scope
    /// </summary>
    SubtractBlanksInSearchScope,

    /// <summary>
    /// All curves shall be subtracted by blank definitions manually selected by the user
    /// </summary>
    SubtractManualSelectedBlanks
  }
}
