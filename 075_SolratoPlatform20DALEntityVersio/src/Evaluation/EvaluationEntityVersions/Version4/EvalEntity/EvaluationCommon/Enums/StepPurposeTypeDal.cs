/*
 * Numbers the purposes an analysis step can have, from None at 0 to Immobilization at 8, as a data
 * contract whose members serialize by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum StepPurposeTypeDal
    {
        [EnumMember] None = 0,
        [EnumMember] Startup = 1,
        [EnumMember] Analysis = 2,
        [EnumMember] SolventCorrection = 3,
        [EnumMember] RmaxControl = 4,
        [EnumMember] ChannelNormalization = 5,
        [EnumMember] Conditioning = 6,
        [EnumMember] General = 7,
        [EnumMember] Immobilization = 8,
    }
}
