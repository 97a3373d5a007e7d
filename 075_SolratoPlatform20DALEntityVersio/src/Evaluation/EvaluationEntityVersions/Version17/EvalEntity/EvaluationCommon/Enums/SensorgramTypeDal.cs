/*
 * Sensorgram types as a data contract enum with explicit values 0 to 4, each marked EnumMember so
 * it serializes by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum SensorgramTypeDal
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Act = 1,
        [EnumMember]
        Ref = 2,
        [EnumMember]
        RefSub = 3,
        [EnumMember]
        Corr = 4
    }
}
