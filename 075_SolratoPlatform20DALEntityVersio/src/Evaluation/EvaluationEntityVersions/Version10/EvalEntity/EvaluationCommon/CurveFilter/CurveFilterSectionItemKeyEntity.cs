using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// The base can only be serialized polymorphically because each concrete key subtype is listed
  /// here as a known type; a new subtype must be added here too.
  /// </summary>
  [DataContract]
  [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
  [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
  [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
  [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
  [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
  public abstract class CurveFilterSectionItemKeyEntity
  {
    /// <summary>
    /// Gets a value indicating whether this instance is missing injection.
    /// </summary>
    /// <value><c>true</c> if this instance is missing injection; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsMissingInjection { get; internal set; }
  }
}
