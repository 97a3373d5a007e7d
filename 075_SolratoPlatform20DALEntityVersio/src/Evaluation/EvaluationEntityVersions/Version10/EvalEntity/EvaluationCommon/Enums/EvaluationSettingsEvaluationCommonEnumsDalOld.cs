/*
 * Shared enums for evaluation settings, from blank subtraction and concentration units to flow
 * cells, injections, sensorgram types and step purposes. Four of them carry DataContract and
 * EnumMember, so DataContractSerializer writes their members by name. The rest take integer values
 * counted from 0.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }

    /// <summary>
    /// Underscored names read as unit ratios, so ug_per_ml is micrograms per millilitre. None is 0.
    /// </summary>
    public enum ConcentrationUnitTypeDal
    {
        None,
        uM,
        ug_per_ml,
        g_per_l,
        ng_per_ml,
        mM,
        nM,
        mg_per_ml,
        M,
        pM,
        pg_per_ml
    }

    /// <summary>
    /// Renaming a member changes its serialized form, and a value outside these members cannot be
    /// serialized.
    /// </summary>
    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember]
        None,

        [EnumMember]
        PositiveControl,

        [EnumMember]
        NegativeControl,

        [EnumMember]
        BlankControl
    }

    /// <summary>
    /// None is 2, not 0, so an unset FitTypeDal reads as Linear.
    /// </summary>
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }

    /// <summary>
    /// Integer values do not match cell numbers: One is 0, Two is 1 and ThreeSubtractedWithOne is
    /// 6.
    /// </summary>
    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember]
        One,

        [EnumMember]
        Two,

        [EnumMember]
        TwoSubtractedWithOne,

        [EnumMember]
        Three,

        [EnumMember]
        Four,

        [EnumMember]
        FourSubtractedWithThree,

        [EnumMember]
        ThreeSubtractedWithOne,

        [EnumMember]
        FourSubtractedWithOne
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
        /// Wash is fixed at 9, so 8 has no member. The following members count on from there:
        /// CarryOverControl is 10, General 11, Aba 12 and Ligand 13.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand
    }

    public enum RelativePositionDal
    {
        AfterStart,
        BeforeStart,
        AfterEnd,
        BeforeEnd,
        AfterDissociationEnd,
        BeforeDissociationEnd
    }

    [DataContract]
    public enum SensorgramTypeDal
    {
        [EnumMember]
        None,

        [EnumMember]
        Act,

        [EnumMember]
        Ref,

        [EnumMember]
        RefSub,

        [EnumMember]
        Corr
    }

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
