/*
 * Six position row kinds, from Predip at 0 to PredipMixSolution at 5, numbered by declaration
 * order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity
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
}
