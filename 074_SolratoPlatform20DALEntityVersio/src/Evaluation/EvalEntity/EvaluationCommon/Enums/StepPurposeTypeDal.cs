/*
 * Step purposes serialized by member name; unlike AssayStepType this enum starts with None and
 * orders its members differently, so the numeric values do not line up.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum StepPurposeTypeDal
    {
        [EnumMember] None,
        [EnumMember] Startup,
        [EnumMember] Analysis,
        [EnumMember] SolventCorrection,
        [EnumMember] RmaxControl,
        [EnumMember] ChannelNormalization,
        [EnumMember] Conditioning,
        [EnumMember] General,
        [EnumMember] Immobilization,
        [EnumMember] Calibration
    }
}
