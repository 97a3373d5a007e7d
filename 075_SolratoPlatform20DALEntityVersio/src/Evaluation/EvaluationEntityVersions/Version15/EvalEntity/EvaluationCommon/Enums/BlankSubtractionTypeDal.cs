namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Points out how to search for blank curves.
  /// </summary>
  public enum BlankSubtractionTypeDal
  {
    /// <summary>
    /// Searches for the nearest blanks.
    /// </summary>
    Nearest,

    /// <summary>
    /// Searches for the average of the nearest blanks.
    /// </summary>
    AverageNearest,

    /// <summary>
    /// Searches for preceding blanks.
    /// </summary>
    Preceding,

    /// <summary>
    /// Searches for following blanks.
    /// </summary>
    Following
  }
}
