/*
 * Lists the sensorgram kinds Act, Ref, RefSub and Corr as data contract members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum SensorgramTypeDal
    {
        /// <summary>
        /// None is 0, the value an unset field of this type holds.
        /// </summary>
        [EnumMember] None = 0,
        [EnumMember] Act = 1,
        [EnumMember] Ref = 2,
        [EnumMember] RefSub = 3,
        [EnumMember] Corr = 4
    }
}
