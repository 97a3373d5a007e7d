/*
 * Kinds of positioning group numbered in declaration order from Default (0) to
 * AnalyteChannelNormalization (23); inserting a name shifts every later value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
    public enum PositioningGroupType
    {
        Default, Analyte, SingleCycleKinetics, AbaSolution, Capture, Enhancement,
        Regeneration, SolventCorrection, Wash, General, AbaFlankingSolution,
        MixWith, EmptyMix, Predip, UserCreated, CarryOver, ImmobilizationInjection,
        Ligand, ImmobilizationWash, DualA, DualB, PredipMixSolution, AnalyteCalibration,
        AnalyteChannelNormalization
    }
}
