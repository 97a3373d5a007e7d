/*
 * Names boundary column kinds; None is 8 here, not 0, so an unset field reads as CutOff.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource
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
        None = 8
    }
}
