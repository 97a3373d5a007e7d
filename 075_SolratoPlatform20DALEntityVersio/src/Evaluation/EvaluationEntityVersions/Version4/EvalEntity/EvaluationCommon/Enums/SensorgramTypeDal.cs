/*
 * Tags a sensorgram's curve type as a data contract. None is 0, and each member serializes by its
 * name, so renaming Act, Ref, RefSub or Corr changes the stored text.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum SensorgramTypeDal
    {
        [EnumMember] None = 0,
        [EnumMember] Act = 1,
        [EnumMember] Ref = 2,
        [EnumMember] RefSub = 3,
        [EnumMember] Corr = 4,
    }
}
