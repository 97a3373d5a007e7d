/*
 * Eight flow channels plus NotApplicable at zero, so Channel1 through Channel8 have values 1 to 8;
 * members serialize by name through EnumMember.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum FlowChannelTypeDal
    {
        [EnumMember]
        NotApplicable,
        [EnumMember]
        Channel1,
        [EnumMember]
        Channel2,
        [EnumMember]
        Channel3,
        [EnumMember]
        Channel4,
        [EnumMember]
        Channel5,
        [EnumMember]
        Channel6,
        [EnumMember]
        Channel7,
        [EnumMember]
        Channel8,
    }
}
