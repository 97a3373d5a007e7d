namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction
{
  /// <summary>
  /// Specifies the possible blank subtraction search scopes
  /// </summary>
  public enum BlankDefinitionSearchScopeDal
  {
    /// <summary>
    /// The preceding blank curves are used for blank subtraction of the current sample
    /// </summary>
    Preceding,

    /// <summary>
    /// The following blank curves are used for blank subtraction of the current sample
    /// </summary>
    Following,

    /// <summary>
    /// The nearest blank curve is used for blank subtraction of the current sample
    /// </summary>
    Nearest,

    /// <summary>
    /// The average of the nearest preceding and following blank curves are used for blank subtraction of the current sample
    /// </summary>
    AverageOfNearest
  }
}
