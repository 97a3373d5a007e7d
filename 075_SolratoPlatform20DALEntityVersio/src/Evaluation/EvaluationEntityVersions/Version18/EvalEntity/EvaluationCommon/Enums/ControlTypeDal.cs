/*
 * Control kinds as a data contract with fixed numbers, None being 0. Every member carries
 * EnumMember, which DataContractSerializer needs before it can write that value by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        PositiveControl = 1,
        [EnumMember]
        NegativeControl = 2,
        [EnumMember]
        BlankControl = 3
    }
}
