/*
 * Sensorgram kinds serialized by member name; None is 0 and so the default.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum SensorgramTypeDal
    {
        [EnumMember] None,
        [EnumMember] Act,
        [EnumMember] Ref,
        [EnumMember] RefSub,
        [EnumMember] Corr
    }
}
