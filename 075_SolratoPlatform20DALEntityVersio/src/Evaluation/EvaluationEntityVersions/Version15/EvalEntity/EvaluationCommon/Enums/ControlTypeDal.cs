/*
 * Lists curve control types as a data contract. EnumMember makes DataContractSerializer write
 * member names, so renaming a member changes the serialized form.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Defines ControlType enumeration.
  /// </summary>
  [DataContract]
  public enum ControlTypeDal
  {
    [EnumMember]
    None,

    [EnumMember]
    PositiveControl,

    [EnumMember]
    NegativeControl,

    [EnumMember]
    BlankControl
  }
}
