/*
 * Analysis step purposes as a data contract with fixed numbers 0 to 9 and None at 0.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum StepPurposeTypeDal
    {
        /// <summary>
        /// Every member carries EnumMember; a member added without it would make
        /// DataContractSerializer throw when that value is written.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        Startup = 1,
        [EnumMember]
        Analysis = 2,
        [EnumMember]
        SolventCorrection = 3,
        [EnumMember]
        RmaxControl = 4,
        [EnumMember]
        ChannelNormalization = 5,
        [EnumMember]
        Conditioning = 6,
        [EnumMember]
        General = 7,
        [EnumMember]
        Immobilization = 8,
        [EnumMember]
        Calibration = 9
    }
}
