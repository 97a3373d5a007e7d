using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums
{


    /// <summary>
    /// Enumeration of BlankSubtractionType. Is used to specify the method
    /// of subtraction for a blank.
    /// </summary>
    public enum BlankSubtractionTypeDal
    {
        /// <summary>
        /// Subtraction based on nearest blank preceding or following in time.
        /// The search can be limited under "Blank Subtraction Settings" in "Evaluation Settings" dialog.
        /// </summary>
        Nearest,

        /// <summary>
        /// Subtraction based on preceding and following blanks averaged.
        /// </summary>
        AverageNearest,

        /// <summary>
        /// Subtraction based on nearest blank preceding in time.
        /// </summary>
        Preceding,

        /// <summary>
        /// Subtraction based on nearest blank following in time.
        /// </summary>
        Following,
    }

    /// <summary>
    /// None is 0, so an unset unit reads as no unit. The molar and mass-per-volume units are
    /// interleaved, and the order is fixed by the stored values, not by magnitude.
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
    /// Control type enum
    /// </summary>
    [DataContract]
    public enum ControlTypeDal
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Positive control
        /// </summary>
        [EnumMember]
        PositiveControl,

        /// <summary>
        /// Negative control
        /// </summary>
        [EnumMember]
        NegativeControl,

        /// <summary>
        /// Blank control
        /// </summary>
        [EnumMember]
        BlankControl
    }

    /// <summary>
    /// None is last (2) here, so the default 0 means a linear fit.
    /// </summary>
    public enum FitTypeDal
    {
        Linear,

        Polynomial,

        None
    }


    /// <summary>
    /// FlowCellType enum
    /// </summary>
    [DataContract]
    public enum FlowCellTypeDal
    {
        ///<summary>
        /// One
        ///</summary>
        [EnumMember]
        One,

        ///<summary>
        /// Two
        ///</summary>
        [EnumMember]
        Two,

        /// <summary>
        /// TwoSubtractedWithOne
        /// </summary>
        [EnumMember]
        TwoSubtractedWithOne,

        ///<summary>
        /// Three
        ///</summary>
        [EnumMember]
        Three,

        ///<summary>
        /// Four
        ///</summary>
        [EnumMember]
        Four,

        /// <summary>
        /// FourSubtractedWithThree
        /// </summary>
        [EnumMember]
        FourSubtractedWithThree,

        /// <summary>
        /// ThreeSubtractedWithOne
        /// </summary>
        [EnumMember]
        ThreeSubtractedWithOne,

        /// <summary>
        /// FourSubtractedWithOne
        /// </summary>
        [EnumMember]
        FourSubtractedWithOne
    }

    /// <summary>
    /// SolventCorrectionStepwise is 7 and Wash is forced to 9, so 8 is not used. Members after Wash
    /// go on from there: CarryOverControl 10, General 11, Aba 12, Ligand 13.
    /// </summary>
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
        /// The explicit 9 skips 8 and moves every later member. Removing it would renumber
        /// CarryOverControl to Ligand by minus one.
        /// </summary>
        Wash = 9,

        CarryOverControl,

        General,

        Aba,

        Ligand
    }

    /// <summary>
    ///  Relative position enum
    /// </summary>
    public enum RelativePositionDal
    {
        /// <summary>
        /// The values run from 0 to 5 and come in After/Before pairs for each injection event.
        /// </summary>
        AfterStart,

        BeforeStart,

        AfterEnd,

        BeforeEnd,

        AfterDissociationEnd,

        BeforeDissociationEnd
    };

    /// <summary>
    /// Sensorgram type enum: tells what data this sensorgram displays
    /// </summary>
    [DataContract]
    public enum SensorgramTypeDal
    {
        ///<summary>
        /// None
        ///</summary>
        [EnumMember]
        None,

        ///<summary>
        /// Act
        ///</summary>
        [EnumMember]
        Act,

        ///<summary>
        /// Ref
        ///</summary>
        [EnumMember]
        Ref,

        ///<summary>
        /// RefSub
        ///</summary>
        [EnumMember]
        RefSub,

        ///<summary>
        /// Corr
        ///</summary>
        [EnumMember]
        Corr
    }

    /// <summary>
    /// Step purpose type enum
    /// </summary>
    [DataContract]
    public enum StepPurposeTypeDal
    {
        ///<summary>
        /// None
        ///</summary>
        [EnumMember]
        None,

        ///<summary>
        /// Startup
        ///</summary>
        [EnumMember]
        Startup,

        ///<summary>
        /// Analysis
        ///</summary>
        [EnumMember]
        Analysis,

        ///<summary>
        /// SolventCorrection
        ///</summary>
        [EnumMember]
        SolventCorrection,

        ///<summary>
        /// RmaxControl
        ///</summary>
        [EnumMember]
        RmaxControl,

        ///<summary>
        ///  ChannelNormalization
        ///</summary>
        [EnumMember]
        ChannelNormalization,

        ///<summary>
        /// Conditioning
        ///</summary>
        [EnumMember]
        Conditioning,

        ///<summary>
        /// General
        ///</summary>
        [EnumMember]
        General,

        ///<summary>
        /// Immobilization
        ///</summary>
        [EnumMember]
        Immobilization
    }
}
