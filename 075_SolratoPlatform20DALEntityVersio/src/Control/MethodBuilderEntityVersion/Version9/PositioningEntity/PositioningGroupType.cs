/*
 * Positioning group kinds with implicit values, 24 in all; Default is 0, Predip is 13 and
 * AnalyteChannelNormalization is 23.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity
{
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
        /// <summary>
        /// Highest value, 23; reordering members above it would change their integers.
        /// </summary>
        AnalyteChannelNormalization
    }
}
