/*
 * Twenty-four positioning group kinds with implicit values, from Default at 0 up to
 * AnalyteChannelNormalization at 23, so each integer depends on declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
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
        /// Last member, at 23; adding new members after it keeps every earlier integer unchanged.
        /// </summary>
        AnalyteChannelNormalization
    }
}
