using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    /// <summary>
    /// Type of positioning group
    /// </summary>
    public enum PositioningGroupType
    {
        /// <summary>
        /// Default
        /// </summary>
        Default,

        /// <summary>
        /// Analyte
        /// </summary>
        Analyte,

        /// <summary>
        /// SingleCycleKinetics
        /// </summary>
        SingleCycleKinetics,

        /// <summary>
        /// AbaSolution
        /// </summary>
        AbaSolution,

        /// <summary>
        /// Capture
        /// </summary>
        Capture,

        /// <summary>
        /// Enhancement
        /// </summary>
        Enhancement,

        /// <summary>
        /// Regeneration
        /// </summary>
        Regeneration,

        /// <summary>
        /// SolventCorrection
        /// </summary>
        SolventCorrection,

        /// <summary>
        /// Wash
        /// </summary>
        Wash,

        /// <summary>
        /// General
        /// </summary>
        General,

        /// <summary>
        /// AbaFlankingSolution
        /// </summary>
        AbaFlankingSolution,

        /// <summary>
        /// MixWith - used by ABA substeps in configurations where there are no flanking inject events
        /// </summary>
        MixWith,

        /// <summary>
        /// EmptyMix
        /// </summary>
        EmptyMix,

        /// <summary>
        /// Predip
        /// </summary>
        Predip,

        /// <summary>
        /// UserCreated
        /// </summary>
        UserCreated,

        /// <summary>
        /// CarryOver
        /// </summary>
        CarryOver,

        /// <summary>
        /// ImmobilizationInjection
        /// </summary>
        ImmobilizationInjection,

        /// <summary>
        /// Ligand
        /// </summary>
        Ligand,

        /// <summary>
        /// ImmobilizationWash
        /// </summary>
        ImmobilizationWash,

        /// <summary>
        /// DualA
        /// </summary>
        DualA,

        /// <summary>
        /// DualB
        /// </summary>
        DualB,

        /// <summary>
        /// PredipMixSolution
        /// </summary>
        PredipMixSolution,

        /// <summary>
        /// AnalyteCalibration
        /// </summary>
        AnalyteCalibration,

        /// <summary>
        /// AnalyteChannelNormalization
        /// </summary>
        AnalyteChannelNormalization,
    }
}
