/*
 * Boundary column kinds numbered from 0; None is last at 8, so the default is CutOff rather than
 * None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource
{
    public enum BoundaryColumnTypeDal
    {
        CutOff,
        Ranking,
        RankingValue,
        Slope,
        SlowDissociation,
        RLargerThanRmax,
        BindingBehaviorMarker,
        Multiple,
        None
    }
}
