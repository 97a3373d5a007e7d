/*
 * Purposes of an analysis step, serialized by name under the default data contract namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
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
        /// <summary>
        /// Calibration comes last, at value 9. None is 0, the value of an unset field.
        /// </summary>
        [EnumMember]
        Calibration        
    }
}
