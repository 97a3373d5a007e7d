/*
 * Lists boundary column kinds. None is numbered 8 rather than 0, so a default-initialised value of
 * this type is CutOff, not None.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public enum BoundaryColumnType
    {
        CutOff,
        Ranking,
        RankingValue,
        Slope,
        SlowDissociation,
        RLargerThanRmax,
        BindingBehaviorMarker,
        Multiple,
        None,
    }
}
