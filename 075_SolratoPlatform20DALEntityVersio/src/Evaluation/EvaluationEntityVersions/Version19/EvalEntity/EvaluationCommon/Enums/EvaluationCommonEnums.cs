/*
 * Declares shared evaluation enums for blank search, concentration units, control, curve, fit,
 * channel, injection, sub-injection, relative position, sensorgram and step purpose. Members
 * without explicit values number from 0 in declaration order. The enums marked DataContract, whose
 * members each carry EnumMember, are written by DataContractSerializer using member names, so
 * renaming one of those members changes its serialized form.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// Holds the same four strategies as BlankDefinitionSearchScopeDal but in another order:
    /// Nearest is 0 here and 2 there, so the two do not convert by integer.
    /// </summary>
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }

    /// <summary>
    /// None is 0 and so the default for an unset unit; cells_per_ml is last at 14.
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
        pg_per_ml,
        Unit,
        Percent,
        vp_per_ml,
        cells_per_ml
    }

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

    [DataContract]
    public enum CurveTypeDal
    {
        [EnumMember]
        None,
        [EnumMember]
        Sensorgram,
        [EnumMember]
        Temperature,
        [EnumMember]
        Generic,
        [EnumMember]
        Rmin,
        [EnumMember]
        Dip,
        [EnumMember]
        SensorgramReferenceSubtracted,
        [EnumMember]
        SensorgramOther
    }

    /// <summary>
    /// None comes last here at 2, so an unset FitTypeDal field reads as Linear, not None.
    /// </summary>
    public enum FitTypeDal
    {
        Linear, 
        Polynomial, 
        None
    }

    /// <summary>
    /// Because NotApplicable takes 0, Channel1 to Channel8 sit at integers 1 to 8, and each channel
    /// number equals its integer.
    /// </summary>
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
        Channel8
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
        /// Wash is pinned to 9, so no member has the value 8; the members after it continue from
        /// there, CarryOverControl at 10 through Poly at 15.
        /// </summary>
        Wash = 9,
        // ReSharper disable once InconsistentNaming
        CarryOverControl,
        General,
        Aba,
        Ligand,
        Dual,
        Poly
    }

    /// <summary>
    /// None is 0, then A to E are 1 to 5; the same letters appear as Poly suffixes in the grouping,
    /// filter and table enums.
    /// </summary>
    public enum NamedSubInjectionTypeDal
    {
        None,
        A,
        B,
        C,
        D,
        E
    }

    /// <summary>
    /// Positions relative to injection events; AfterStart at 0 is the default, and MinPosition and
    /// MaxPosition are 6 and 7.
    /// </summary>
    public enum RelativePositionDal
    {
        AfterStart, 
        BeforeStart, 
        AfterEnd, 
        BeforeEnd, 
        AfterDissociationEnd, 
        BeforeDissociationEnd, 
        MinPosition, 
        MaxPosition,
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
        Calibration,
    }
}
