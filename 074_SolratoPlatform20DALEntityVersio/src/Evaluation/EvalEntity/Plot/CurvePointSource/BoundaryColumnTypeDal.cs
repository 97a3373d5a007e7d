/*
 * Boundary column kinds; CutOff, not None, is zero, so an unset field reads CutOff.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource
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
