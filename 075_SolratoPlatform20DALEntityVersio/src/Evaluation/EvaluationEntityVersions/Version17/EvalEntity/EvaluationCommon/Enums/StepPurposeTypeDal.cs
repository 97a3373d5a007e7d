/*
 * Analysis step purposes as a data contract enum with explicit values 0 to 9 and None as 0;
 * members serialize by name, and a new member needs EnumMember to serialize at all.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum StepPurposeTypeDal
    {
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
