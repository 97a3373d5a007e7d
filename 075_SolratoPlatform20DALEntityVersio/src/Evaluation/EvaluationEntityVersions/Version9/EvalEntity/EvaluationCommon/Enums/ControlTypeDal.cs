/*
 * Control types, with None first as the default value 0. Members are serialized by name under the
 * default data contract namespace, not an empty one.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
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
