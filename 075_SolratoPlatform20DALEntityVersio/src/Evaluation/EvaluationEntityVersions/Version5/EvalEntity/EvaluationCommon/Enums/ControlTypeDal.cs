/*
 * Control role of a curve, with None at 0, as a data contract without an explicit namespace, so
 * the contract namespace is derived from the CLR namespace. Members serialize by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums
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
