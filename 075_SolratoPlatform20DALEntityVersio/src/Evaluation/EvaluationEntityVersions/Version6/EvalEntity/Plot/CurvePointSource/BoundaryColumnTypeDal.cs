/*
 * Plot boundary column kinds, numbered 0 to 8 by position; None is last, so zero means CutOff.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.CurvePointSource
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
