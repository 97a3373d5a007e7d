/*
 * Defines sensorgram types for DataContract serialization, each member written by name; None, as
 * 0, is the default.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum SensorgramTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        Act,
        [EnumMember]
        Ref,
        [EnumMember]
        RefSub,
        [EnumMember]
        Corr
    }
}
