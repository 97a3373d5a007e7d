/*
 * Sensorgram types, with None at value 0. Members are marked for data contract serialization, so
 * each is written by its name under the default namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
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
