using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Filter key holding a string; null and empty strings are stored as given.
  /// </summary>
  [DataContract]
  public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionItemStringKeyEntity"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public CurveFilterSectionItemStringKeyEntity(string value)
    {
      Value = value;
    }

    /// <summary>
    /// Creates the curve filter section item string key entity.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
    public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
    {
      return new CurveFilterSectionItemStringKeyEntity(value) { IsMissingInjection = isMissingInjection };
    }
    #region public properties

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public string Value { get; set; }
    #endregion
  }
}
