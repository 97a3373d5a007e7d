using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Filter key holding a nullable float; a null value is stored and serialized as null.
  /// </summary>
  [DataContract]
  public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
  {
    /// <summary>
    /// Leaves IsMissingInjection false; use the factory method when the flag is needed.
    /// </summary>
    public CurveFilterSectionItemFloatKeyEntity(float? value)
    {
      Value = value;
    }

    /// <summary>
    /// Creates the curve filter section item float key entity.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
    public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
    {
      return new CurveFilterSectionItemFloatKeyEntity(value){IsMissingInjection = isMissingInjection};
    }

    #region public properties

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public float? Value { get; set; }
    #endregion
  }
}
