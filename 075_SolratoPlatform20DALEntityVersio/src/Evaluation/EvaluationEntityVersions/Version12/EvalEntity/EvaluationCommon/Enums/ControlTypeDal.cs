/*
 * Lists control types, None at 0 and then positive, negative and blank controls, as data contract
 * members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        PositiveControl = 1,
        [EnumMember]
        NegativeControl = 2,
        [EnumMember]
        BlankControl = 3
    }
}
