/*
 * Sensorgram kinds as a data contract with fixed numbers 0 to 4; each member is marked EnumMember
 * so DataContractSerializer can write it by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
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
