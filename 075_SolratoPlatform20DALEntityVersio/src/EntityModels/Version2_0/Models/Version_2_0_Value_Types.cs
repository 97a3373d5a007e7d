/*
 * Numeric codes for the Version2_0 entity model values, one enum per kind of value, each member
 * given an explicit number so a value keeps its number if members are reordered. Most enums are
 * backed by byte, so their range is 0 to 255; RunTypeEnumeration, InjectionType, WarningType and
 * StepPurposeType use the default int. Only MethodTemplateType and WarningType are marked as
 * flags; the other enums hold one named value at a time.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
    /// <summary>
    /// Griffin's 0x9 has both the Mdl (0x1) and Tool (0x8) bits set, and InteractiveRun's 0x11 has
    /// both Mdl (0x1) and Other (0x10), so HasFlag(Mdl) is true for both of them. Because 0x9
    /// exactly matches a member, ToString prints it as Griffin rather than as a combination.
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
    public enum VariableEditorFeatureEntityValue: byte
    {
        RMaxControl = 0x0,
        Calibration = 0x1,
        ChannelNormalization = 0x2,
    }
    /// <summary>
    /// The numbers have gaps, and 6, 0xb, 0xc and 0xe have no name. Casting such a number still
    /// yields a RunTypeEnumeration, but Enum.IsDefined returns false for it and ToString gives its
    /// digits.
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
    public enum PlotFeatureEntityValue: byte
    {
        GroupingChannelVsChannel = 0x0,
        AdjustmentsBlankSubtraction = 0x1,
        BoundariesBindingLevelScreenCutOff = 0x2,
        CurveAnalysis = 0x3,
    }
    public enum SensorgramFeatureEntityValue : byte
    {
        Normalization = 0x0,
    }
    public enum InjectionFeatureEntityValue: byte
    {
        Dual = 0x0,
    }
    public enum TemplateType : byte
    {
        None = 0x0,
        MethodBuilder = 0x1,
        Evaluation = 0x2,
    }
    public enum ImmobilizationCheckpointResult: byte
    {
        None = 0x0,
        Blocking = 0x1,
        Passed = 0x2,
        Stopped = 0x3,
        Resumed = 0x4,
    }
    /// <summary>
    /// No member uses 0x8, so the list goes from SolventCorrectionStepwise (0x7) straight to Wash
    /// (0x9).
    /// </summary>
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
    }
    public enum InstrumentType : byte
    {
        Solrato8K = 0x0,
        SolratoT100 = 0x1,
        SolratoT200 = 0x2,
        SolratoS200 = 0x3,
        Solrato8KPlus = 0x4,
        Prototype = 0x5,
        NotSupported = 0x6,
    }
    public enum PublishedVersionStatus: byte
    {
        None = 0x0,
        Inactive = 0x1,
        Active = 0x2,
        Pending = 0x3,
        Withdrawn = 0x4,
    }
    public enum PublishedStatus: byte
    {
        None = 0x0,
        Cancelled = 0x4,
    }
    /// <summary>
    /// Warnings combine bitwise. For example, air in the cycle plus unstable temperature is 0x1 |
    /// 0x8 = 0x9, and None (0) means no bit is set.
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
}
