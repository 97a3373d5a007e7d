using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Defines the SensorgramType.
  /// </summary>
  /// <remarks>Filed comment is whats shown in the ui
  /// </remarks>
  [DataContract]
  public enum SensorgramTypeDal
  {
    /// <summary>
    /// Default sensorgram type, when a sensorgram is not stored under a type. Should only be used for error handling.
    /// </summary>
    [EnumMember]
    None,

    /// <summary>
    /// The sensorgram with measured values.
    /// </summary>
    [EnumMember]
    Act,

    /// <summary>
    /// The sensorgram with reference values.
    /// </summary>
    [EnumMember]
    Ref,

    /// <summary>
    /// The reference subtracted sensorgram.
    /// </summary>
    [EnumMember]
    RefSub,

    /// <summary>
    /// The sensorgram with reference values that has been corrected to correspond to the (theoretically) minimum expected solvent refractive index during the cycle.
    /// </summary>
    [EnumMember]
    Corr
  }
}
