using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Filter key whose value is a set of concentrations with a unit instead of a single scalar.
  /// </summary>
  [DataContract]
  public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
  {
    /// <summary>
    /// Private, so instances are made only through the factory method below.
    /// </summary>
    private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
    {
      Value = value;
    }

    /// <summary>
    /// Creates the curve filter section item concentrations key entity.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
    public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
    {
      // IsMissingInjection has an internal setter, so it can be set here but not by callers
      // outside this assembly.
      return new CurveFilterSectionItemConcentrationsKeyEntity(value){IsMissingInjection = isMissingInjection};
    }
    #region public properties

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }

    #endregion
  }
}
