namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.QualityControl
{
  /// <summary>
  /// A enumeration/colors for quality control results
  /// </summary>
  public enum QualityControlResultColorDal
  {
    /// <summary>
    /// White/Gray
    /// </summary>
    None,

    /// <summary>
    /// Green
    /// </summary>
    Green,

    /// <summary>
    /// Yellow
    /// </summary>
    Yellow,

    /// <summary>
    /// Red
    /// </summary>
    Red,

    /// <summary>
    /// Blue
    /// </summary>
    Blue
  }
}
