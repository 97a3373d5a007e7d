namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// An enumeration that defines a RelativePosition related to another Point.
  /// </summary>
  public enum RelativePositionDal
  {
    /// <summary>
    /// The relative position is after start.
    /// </summary>
    AfterStart,

    /// <summary>
    /// The relative position is before start.
    /// </summary>
    BeforeStart,

    /// <summary>
    /// The relative position is after end
    /// </summary>
    AfterEnd,

    /// <summary>
    /// The relative position is before end
    /// </summary>
    BeforeEnd,

    /// <summary>
    /// The relative position is after dissociation end
    /// </summary>
    AfterDissociationEnd,

    /// <summary>
    /// The relative position is before dissociation end
    /// </summary>
    BeforeDissociationEnd
  }
}
