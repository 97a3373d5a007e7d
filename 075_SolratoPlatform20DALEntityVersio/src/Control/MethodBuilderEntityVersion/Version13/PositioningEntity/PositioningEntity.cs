/*
 * Declares three positioning enums: row kinds, corner directions and group kinds. Each is numbered
 * implicitly from 0 in declaration order, so the first member of each is its default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity
{
    public enum PositionRowType
    {
        Predip,
        MixSolution,
        MixPosition,
        Injection,
        FlankingInjection,
        PredipMixSolution
    }

    /// <summary>
    /// Lists four corners. BottomLeft is 0, so an unset direction means BottomLeft.
    /// </summary>
    public enum PositioningDirection
    {
        BottomLeft,
        TopLeft,
        BottomRight,
        TopRight
    }
    /// <summary>
    /// Lists group kinds, running from Default at 0 to AnalyteChannelNormalization at 23. Inserting
    /// a member would renumber every later one.
    /// </summary>
    public enum PositioningGroupType
    {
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
