/*
 * Kinds of position row, numbered from Predip (0); PredipMixSolution, declared last, is 5.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
    public enum PositionRowType
    {
        Predip,
        MixSolution,
        MixPosition,
        Injection,
        FlankingInjection,
        PredipMixSolution,
    }
}
