/*
 * Defines step purposes for DataContract serialization, where each member is written by its name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// All ten members carry EnumMember; a member added without it makes DataContractSerializer
    /// fail when it writes that value.
    /// </summary>
    [DataContract]
    public enum StepPurposeTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        Startup,
        [EnumMember]
        Analysis,
        [EnumMember]
        SolventCorrection,
        [EnumMember]
        RmaxControl,
        [EnumMember]
        ChannelNormalization,
        [EnumMember]
        Conditioning,
        [EnumMember]
        General,
        [EnumMember]
        Immobilization,
        [EnumMember]
        Calibration
    }
}
