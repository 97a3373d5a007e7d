/*
 * Defines control types for DataContract serialization, where each member needs EnumMember to be
 * written, by its name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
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
