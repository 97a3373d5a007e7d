/*
 * Lists what a boundary column holds. With implicit numbering, CutOff is 0 and the default, and
 * None is 8 and last.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource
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
