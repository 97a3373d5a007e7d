/*
 * Numeric codes for the Version2_1 machine learning and entity model values, split over two
 * namespaces, with each member given an explicit number. Where an enum of the same name exists in
 * the Version2_0 models, it keeps every number and name and appends new members: for example,
 * InteractiveRun (0x10) in RunTypeEnumeration, Poly (0x0f) in InjectionType and codes 0x7 to 0x9
 * in InstrumentType. The one renamed member is 0x3 in PublishedVersionStatus. Byte-backed enums
 * range from 0 to 255, while ClientType and CurveType use short.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.MachineLearningModels
{
    /// <summary>
    /// None is 0, which is also default(CompressionAlgorithm), so a field that was never assigned
    /// reads as no compression rather than as Gzip (1) or Lzma (2).
    /// </summary>
    public enum CompressionAlgorithm
    {
        None = 0x0000,
        Gzip = 0x0001,
        Lzma = 0x0002,
    }
    public enum PredictionModelApplicationType
    {
        Default = 0x0000,
        BindingLevelScreen = 0x0001,
        AffinityScreen = 0x0002,
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    /// <summary>
    /// Each of the three ActionHistory enums reserves 0 for None, so the default value of any of
    /// them is not a real event.
    /// </summary>
    public enum ActionHistoryAllowedClientEventType : byte
    {
        None = 0x0,
        New = 0x1,
        Disabled = 0x2,
        Enabled = 0x3,
    }
    public enum ActionHistoryEventType : byte
    {
        None = 0x0,
        Created = 0x1,
        Deleted = 0x2,
        UpdateName = 0x3,
        UpdateDescription = 0x4,
        UpdateFolder = 0x5,
        UpdateDefinition = 0x6,
        Signature = 0x7,
        Exported = 0x8,
        Printed = 0x9,
    }
    public enum ActionHistoryUserEventType : byte
    {
        None = 0x0,
        Login = 0x1,
        Logout = 0x2,
    }
    /// <summary>
    /// Named values start at 0x3, so 0x1 and 0x2 have no name in this enum.
    /// </summary>
    public enum ArtifactType: byte
    {
        None = 0x0,
        EvaluationVersion = 0x3,
        RegulatedProcedureVersion = 0x4,
    }
    public enum ChipSpotState : byte
    {
        None = 0x0,
        Unused = 0x1,
        Active = 0x2,
        Reference = 0x3,
        ActivatedDeactivated = 0x4,
        Unmodified = 0x5,
        Undefined = 0x6,
        Aborted = 0x7,
    }
    /// <summary>
    /// Backed by short, so the value is 16 bits wide even though only 0 to 2 are named.
    /// </summary>
    public enum ClientType : short
    {
        Default = 0x0,
        Control = 0x1,
        Evaluation = 0x2,
    }
    public enum ConcentrationFeatureEntityValue : byte
    {
        EvaluationItem = 0x0,
    }
    public enum ConcentrationUnitType
    {
        None = 0x0000,
        uM = 0x0001,
        ug_per_ml = 0x0002,
        g_per_l = 0x0003,
        ng_per_ml = 0x0004,
        mM = 0x0005,
        nM = 0x0006,
        mg_per_ml = 0x0007,
        M = 0x0008,
        pM = 0x0009,
        pg_per_ml = 0x000a,
        Unit = 0x000b,
        Percent = 0x000c,
        vp_per_ml = 0x000d,
        cells_per_ml = 0x000e,
    }
    public enum ControlType
    {
        None = 0x0000,
        PositiveControl = 0x0001,
        NegativeControl = 0x0002,
        BlankControl = 0x0003,
    }
    /// <summary>
    /// Backed by short. The numbers jump from Temperature (0x2) to Generic (0x12, i.e. 18) and then
    /// run from Rmin (0x15, i.e. 21) to SensorgramOther (0x18, i.e. 24).
    /// </summary>
    public enum CurveType : short
    {
        None = 0x0000,
        Sensorgram = 0x0001,
        Temperature = 0x0002,
        Generic = 0x0012,
        Rmin = 0x0015,
        Dip = 0x0016,
        SensorgramReferenceSubtracted = 0x0017,
        SensorgramOther = 0x0018,
    }
    public enum EpitopeBinningFeatureEntityValue : byte
    {
        EvaluationItem = 0x0,
    }
    public enum EvaluationFeatureEntityType : byte
    {
        Base = 0x0,
        FitModelFeatureValue = 0x1,
        FitModelFitOptionFeatureValue = 0x2,
        PlotFeatureValue = 0x3,
        SensorgramFeatureValue = 0x4,
        VariableEditorFeatureValue = 0x5,
        ConcentrationFeatureValue = 0x6,
        EpitopeBinningFeatureValue = 0x7,
        InjectionFeatureValue = 0x8,
        MachineLearningFeatureValue = 0x9,
        KineticsAffinityFeatureValue = 0xA,
    }
    /// <summary>
    /// Only None (0) is named, so any nonzero value of this enum is unnamed.
    /// </summary>
    public enum EvaluationState: byte
    {
        None = 0x0
    }
    public enum FeatureControlSoftwareValue : byte
    {
        Base = 0x0,
        RMaxControl = 0x1,
        CleanScreen = 0x2,
        Calibration = 0x3,
        ChannelNormalization = 0x4,
        DualCommand = 0x5,
        Dilution = 0x6,
    }
    public enum FitModelFeatureEntityValue : byte
    {
        KineticsOneToOneDissociation = 0x0,
        KineticsBivalentAnalyte = 0x1,
        KineticsHeterogenousLigand = 0x2,
        KineticsTwoStateReaction = 0x3,
        AffinitySteadyStateConstantRmax = 0x4,
        AffinityMultiSiteConstantRmax = 0x5,
    }
    public enum FitModelFitOptionFeatureEntityValue : byte
    {
        OneToOne_ka_FitLocal = 0x0,
        OneToOne_ka_Fixed = 0x1,
        OneToOne_kd_FitLocal = 0x2,
        OneToOne_kd_Fixed = 0x3,
        OneToOne_tc_FitLocal = 0x4,
        OneToOne_RI_FitGlobal = 0x5,
        SteadyState_KD_Fixed = 0x6,
        OneToOne_Drift_FitLocal = 0x7,
        OneToOne_Drift_FitGlobal = 0x8,
        OneToOne_Drift_Fixed_NonZero = 0x9,
    }
    public enum ImmobilizationCheckpointResult: byte
    {
        None = 0x0,
        Blocking = 0x1,
        Passed = 0x2,
        Stopped = 0x3,
        Resumed = 0x4,
    }
    public enum InjectionFeatureEntityValue: byte
    {
        Dual = 0x0,
    }
    public enum InjectionType
    {
        None = 0x0000,
        Capture = 0x0001,
        Analyte = 0x0002,
        Enhancement = 0x0003,
        Regeneration = 0x0004,
        SingleCycleKinetics = 0x0005,
        SolventCorrectionClassic = 0x0006,
        SolventCorrectionStepwise = 0x0007,
        Wash = 0x0009,
        CarryOverControl = 0x000a,
        General = 0x000b,
        Aba = 0x000c,
        Ligand = 0x000d,
        Dual = 0x000e,
        Poly = 0x000f,
    }
    /// <summary>
    /// In this version the codes 7 to 9 carry the Solrato1Needle names. In the 2.2 models the same
    /// numbers carry Solrato1K names.
    /// </summary>
    public enum InstrumentType : byte
    {
        Solrato8K = 0x0,
        SolratoT100 = 0x1,
        SolratoT200 = 0x2,
        SolratoS200 = 0x3,
        Solrato8KPlus = 0x4,
        Prototype = 0x5,
        NotSupported = 0x6,
        /// <summary>
        /// Codes 0x0 to 0x6 are the same as in the Version2_0 InstrumentType. The three new codes
        /// follow NotSupported (0x6), so NotSupported is no longer the highest number.
        /// </summary>
        Solrato1NeedleBase = 0x7,
        Solrato1NeedleMedium = 0x8,
        Solrato1NeedlePlus = 0x9,
    }
    public enum KineticsAffinityFeatureEntityValue : byte
    {
        ExtrapolatedCurves = 0x0,
        ExpectedRmaxCurves = 0x1,
        ReferenceSensorgrams = 0x2,
        QualityPrediction = 0x3,
        ClassificationPanel = 0x4,
        ResultTableTabs = 0x5,
        QualityPredictionColumns = 0x6,
    }
    public enum MachineLearningFeatureEntityValue : byte
    {
        PredictionModelsEditor = 0x0,
    }
    /// <summary>
    /// This enum has the same bit overlap as the Version2_0 type: Griffin 0x9 = Mdl | Tool and
    /// InteractiveRun 0x11 = Mdl | Other.
    /// </summary>
    [Flags]
    public enum MethodTemplateType : byte
    {
        Mdl = 0x1,
        Immobilization = 0x2,
        MethodRun = 0x4,
        Tool = 0x8,
        Griffin = 0x9,
        Other = 0x10,
        InteractiveRun = 0x11,
    }
    /// <summary>
    /// Members 0x0 to 0x3 keep the Version2_0 numbers and names, and 0x4 to 0x7 are appended after
    /// them.
    /// </summary>
    public enum PlotFeatureEntityValue: byte
    {
        GroupingChannelVsChannel = 0x0,
        AdjustmentsBlankSubtraction = 0x1,
        BoundariesBindingLevelScreenCutOff = 0x2,
        CurveAnalysis = 0x3,
        ReferenceAndTypicalFragmentProfileCurves = 0x4,
        BinderPrediction = 0x5,
        ClassificationPanel = 0x6,
        BinderPredictionColumns = 0x7,
    }
    /// <summary>
    /// Only 0 and 4 are named, so 1 to 3 are unnamed values of this byte enum.
    /// </summary>
    public enum PublishedStatus: byte
    {
        None = 0x0,
        Cancelled = 0x4,
    }
    /// <summary>
    /// Here 0x3 is named PendingDate, while the Version2_0 enum calls it Pending. A conversion by
    /// number keeps 3, but Enum.Parse with the name Pending fails against this type.
    /// PendingSignature (5) and RejectedSignature (6) have no Version2_0 counterpart.
    /// </summary>
    public enum PublishedVersionStatus: byte
    {
        None = 0x0,
        Inactive = 0x1,
        Active = 0x2,
        PendingDate = 0x3,
        Withdrawn = 0x4,
        PendingSignature = 0x5,
        RejectedSignature = 0x6,
    }
    public enum RunLocation : byte
    {
        StartOfRun = 0x0,
        DuringCycle = 0x1,
        AfterCycle = 0x2,
    }
    public enum RunState : byte
    {
        None = 0x0,
        Unstarted = 0x1,
        Paused = 0x2,
        Running = 0x3,
        Ready = 0x4,
        Aborted = 0x5,
        Failed = 0x6,
    }
    /// <summary>
    /// InteractiveRun takes 0x10, right after ImmobilizationCheckpoint (0x0f). The numbers 6, 0xb,
    /// 0xc and 0xe are still unnamed.
    /// </summary>
    public enum RunTypeEnumeration
    {
        NotDefined = 0x0000,
        Mdl = 0x0001,
        Immobilization = 0x0002,
        MethodBuilder = 0x0003,
        ToolDriver = 0x0004,
        Griffin = 0x0005,
        DockChip = 0x0007,
        UndockChip = 0x0008,
        SetAnalysisTemperature = 0x0009,
        SetTrayTemperature = 0x000a,
        ChangeBufferPosition = 0x000d,
        ImmobilizationCheckpoint = 0x000f,
        InteractiveRun = 0x0010,
    }
    public enum SensorgramFeatureEntityValue : byte
    {
        Normalization = 0x0,
    }
    /// <summary>
    /// SignatureType and SignatureVerdictDal both use 0 for None, so a default value of either enum
    /// names no signature type and no verdict.
    /// </summary>
    public enum SignatureType: byte
    {
        None = 0x0,
        Review = 0x1,
        Approve = 0x2,
    }
    public enum SignatureVerdictDal: byte
    {
        None = 0x0,
        Accepted = 0x1,
        Rejected = 0x2,
    }
    public enum StepPurposeType
    {
        None = 0x0000,
        Startup = 0x0001,
        Analysis = 0x0002,
        SolventCorrection = 0x0003,
        RmaxControl = 0x0004,
        ChannelNormalization = 0x0005,
        Conditioning = 0x0006,
        General = 0x0007,
        Immobilization = 0x0008,
        Calibration = 0x0009,
    }
    public enum TemplateType : byte
    {
        None = 0x0,
        MethodBuilder = 0x1,
        Evaluation = 0x2,
    }
    public enum VariableEditorFeatureEntityValue: byte
    {
        RMaxControl = 0x0,
        Calibration = 0x1,
        ChannelNormalization = 0x2,
    }
    /// <summary>
    /// Warnings combine bitwise. For example, AirInNeighbor | AirInSensorgram is 0x2 | 0x4 = 0x6.
    /// </summary>
    [Flags]
    public enum WarningType
    {
        None = 0x0000,
        AirInCycle = 0x0001,
        AirInNeighbor = 0x0002,
        AirInSensorgram = 0x0004,
        UnstableTemp = 0x0008,
    }
}
