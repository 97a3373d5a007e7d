namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
{
  /// <summary>
  /// Enumeration/Messages for Expression objects.
  /// </summary>
  public enum ExpressionMessageDal
  {
    /// <summary>
    /// no message, no fit performed
    /// </summary>
    NoFitPerformed,

    /// <summary>
    /// fit successful
    /// </summary>
    FitSuccessful,

    /// <summary>
    /// no succesful fit performed
    /// </summary>
    CalculationError,

    /// <summary>
    /// two unique values are required
    /// </summary>
    TwoUniqueValuesRequired,

    /// <summary>
    /// three unique values are required
    /// </summary>
    ThreeUniqueValuesRequired,

    /// <summary>
    /// four unique values are required
    /// </summary>
    FourUniqueValuesRequired,

    /// <summary>
    /// less than two or three or four unique values are available. actually two or three or four unique values are required for 4P
    /// </summary>
    TooFewUniqueValues
  }
}
