using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// The enum types listed as known types are the ones the serializer can read back from Value; an
  /// enum of any other type in Value will not round-trip.
  /// </summary>
  [DataContract]
  [KnownType(typeof(StepPurposeTypeDal))]
  [KnownType(typeof(SensorgramTypeDal))]
  [KnownType(typeof(ControlTypeDal))]
  [KnownType(typeof(FlowCellTypeDal))]
  public class CurveFilterSectionItemEnumKeyEntity : CurveFilterSectionItemKeyEntity
  {
    #region public properties

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public Enum Value { get; set; }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionItemEnumKeyEntity"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public CurveFilterSectionItemEnumKeyEntity(Enum value)
    {
      // Stored as the Enum base type, so the concrete enum type is kept only through the
      // known-type list above.
      Value = value;
    }

    /// <summary>
    /// Creates the curve filter section item enum key entity.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
    public static CurveFilterSectionItemEnumKeyEntity CreateCurveFilterSectionItemEnumKeyEntity(Enum value, bool isMissingInjection)
    {
      // The key is created before IsMissingInjection is set, so the constructor itself always
      // leaves that flag false.
      return new CurveFilterSectionItemEnumKeyEntity(value) { IsMissingInjection = isMissingInjection };
    }
  }
}
