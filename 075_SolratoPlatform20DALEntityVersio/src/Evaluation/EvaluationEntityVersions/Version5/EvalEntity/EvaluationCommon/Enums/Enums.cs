/*
 * Declares the enumerations the evaluation entities use for flow cell, injection type,
 * event-relative position, sensorgram type and step purpose. The three marked DataContract are
 * written by DataContractSerializer under their member names, so renaming a member changes what is
 * stored and read back.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums
{
    [DataContract ]
    public enum FlowCellTypeDal
    {
        [EnumMember] One,
        [EnumMember] Two,
        [EnumMember] TwoSubtractedWithOne,
    }

    public enum InjectionTypeDal
    {
        None,
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        /// <summary>
        /// Pinning Wash to 9 leaves 8 without a member and makes CarryOverControl, General, Aba and
        /// Ligand 10 through 13, while the members above Wash keep 0 to 7 from their order.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand,
    }

    public enum RelativePositionDal
    {
        AfterStart,
        BeforeStart,
        AfterEnd,
        BeforeEnd,
        AfterDissociationEnd,
        BeforeDissociationEnd,
    }

    [DataContract ]
    public enum SensorgramTypeDal
    {
        /// <summary>
        /// [Temporary for OpenFit 6.0.2] before the assay sensorgram types have meaningful values this entry is needed for legacy templates
        /// </summary>
        [EnumMember] None, 
        [EnumMember] Act,
        [EnumMember] Ref,
        [EnumMember] RefSub,
        [EnumMember] Corr,
    }

    [DataContract ]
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
    }
}
