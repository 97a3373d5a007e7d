using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// An enumeration that defines what type of FlowCell that a Curve belongs to.
  /// </summary>
  [DataContract]
  public enum FlowCellTypeDal
  {
    /// <summary>
    /// The FlowCellType is Fc1.
    /// </summary>
    [EnumMember]
    One,

    /// <summary>
    /// The FlowCellType is Fc2.
    /// </summary>
    [EnumMember]
    Two,

    /// <summary>
    /// The FlowCellType is Fc(2-1).
    /// </summary>
    [EnumMember]
    TwoSubtractedWithOne,

    /// <summary>
    /// The FlowCellType is Fc3.
    /// </summary>
    [EnumMember]
    Three,

    /// <summary>
    /// The FlowCellType is Fc4.
    /// </summary>
    [EnumMember]
    Four,

    /// <summary>
    /// The FlowCellType is Fc(4-3).
    /// </summary>
    [EnumMember]
    FourSubtractedWithThree,

    /// <summary>
    /// The FlowCellType is Fc(3-1).
    /// </summary>
    [EnumMember]
    ThreeSubtractedWithOne,

    /// <summary>
    /// The FlowCellType is Fc(4-1).
    /// </summary>
    [EnumMember]
    FourSubtractedWithOne
  }
}
