/*
 * Marks a curve's control role as a data contract with no explicit namespace, so its contract
 * namespace is derived from the CLR namespace. None is 0, and each member serializes by its name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember] None = 0,
        [EnumMember] PositiveControl = 1,
        [EnumMember] NegativeControl = 2,
        [EnumMember] BlankControl = 3,
    }
}
