/*
 * Declares two enumerations: PositionRowType, which labels the kinds of rows that positions are
 * made for, and PositioningGroupType, which labels the groups that positioned items belong to.
 * Both rely on implicit numbering only.
 */
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.Positioning {
    /// <summary>
    /// Members get implicit values from 0 in declaration order, so inserting a member anywhere but
    /// the end shifts the numeric value of every later member.
    /// </summary>
    public enum PositionRowType {
        Predip,
        MixSolution,
        MixPosition,
        Injection,
        FlankingInjection,
        PredipMixSolution,
        SampleVial,
        Deposition,
        Elution,
        Wash,
        ReturnPosition,
        // Inject rows of the command parameter framework (044 Control.CommandsBusiness)
        Sample, SampleWash, Samples, Cycles, Common, MethodSettingsRow, NoInjectRow, EventRow, Task, Mix, MixPredip, Poly, Buffer, Ligand, ColumnCleaning, SolutionAndControl, AbaInjectionFlanking, AnalyteSolutionA1, AnalyteSolutionA2, Diluent, ELab, FlushPort, Injector, PrepForInjection, ElutionTube, DepositionTube, IaeWashVial, RecoveryVial
    }

    /// <summary>
    /// Default is value 0, so it is what an unset field of this type holds.
    /// </summary>
    public enum PositioningGroupType {
        Default,
        Analyte,
        SingleCycleKinetics,
        AbaSolution,
        Capture,
        Enhancement,
        Regeneration,
        SolventCorrection,
        Wash,
        General,
        AbaFlankingSolution,
        MixWith,
        EmptyMix,
        Predip,
        UserCreated,
        CarryOver,
        ImmobilizationInjection,
        Ligand,
        ImmobilizationWash,
        DualA,
        DualB,
        PredipMixSolution,
        AnalyteCalibration,
        AnalyteChannelNormalization
    }
}
