using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Filter key holding a nullable integer; null is a valid value of its own and is kept.
  /// </summary>
  [DataContract]
  public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
  {
    #region public properties

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public int? Value { get; set; }
    #endregion

    /// <summary>
    /// Sets only Value; IsMissingInjection stays false unless the factory method is used.
    /// </summary>
    public CurveFilterSectionItemIntegerKeyEntity(int? value)
    {
      Value = value;
    }

    /// <summary>
    /// Creates the curve filter section item integer key entity.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
    public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
    {
      // Like the other key factories, this is the only public way to set IsMissingInjection.
      return new CurveFilterSectionItemIntegerKeyEntity(value) { IsMissingInjection = isMissingInjection };
    }
  }
}
