/*
 * Control types serialized by name through the data contract serializer, with explicit values 0 to
 * 3; a new member needs EnumMember, since an unmarked one fails to serialize.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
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
