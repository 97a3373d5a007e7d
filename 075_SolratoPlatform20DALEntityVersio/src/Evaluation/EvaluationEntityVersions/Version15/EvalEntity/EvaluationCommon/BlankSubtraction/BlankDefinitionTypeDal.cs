namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction
{
  /// <summary>
  /// Specifies the possible types of blank definitions
  /// </summary>
  public enum BlankDefinitionTypeDal
  {
    /// <summary>
    /// BlankDefinition type for negative control curves
    /// </summary>
    NegativeControl,

    /// <summary>
    /// BlankDefinition type for blank control curves
    /// </summary>
    BlankControl,

    /// <summary>
    /// BlankDefinition type for zero concentration sample curves
    /// </summary>
    SampleWithZeroConcentration
  }
}
