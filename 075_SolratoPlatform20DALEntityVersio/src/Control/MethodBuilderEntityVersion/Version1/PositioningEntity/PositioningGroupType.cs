/*
 * Kinds of positioning group; Default is 0 and values follow declaration order, so inserting a
 * name shifts every later value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity
{
    public enum PositioningGroupType
    {
        Default, Analyte, SingleCycleKinetics, AbaSolution, Capture, Enhancement,
        Regeneration, SolventCorrection, Wash, General, AbaFlankingSolution,
        MixWith, EmptyMix, Predip, UserCreated, CarryOver, ImmobilizationInjection,
        Ligand, ImmobilizationWash
    }
}
