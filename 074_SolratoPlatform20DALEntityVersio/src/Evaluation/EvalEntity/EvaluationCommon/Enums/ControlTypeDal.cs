/*
 * Control types serialized by member name; the names and order match
 * MethodRunInjectionControlType, from None 0 to BlankControl 3.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember] None,
        [EnumMember] PositiveControl,
        [EnumMember] NegativeControl,
        [EnumMember] BlankControl
    }
}
