/*
 * Lists the kinds of boundary column a curve point can come from. None is 8 rather than 0, so
 * default(BoundaryColumnTypeDal) is CutOff, not None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
{
    public enum BoundaryColumnTypeDal
    {
        CutOff = 0,
        Ranking = 1,
        RankingValue = 2,
        Slope = 3,
        SlowDissociation = 4,
        RLargerThanRmax = 5,
        BindingBehaviorMarker = 6,
        Multiple = 7,
        None = 8,
    }
}
