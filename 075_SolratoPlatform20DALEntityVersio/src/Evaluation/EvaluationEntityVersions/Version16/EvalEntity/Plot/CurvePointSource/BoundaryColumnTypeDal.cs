/*
 * Lists plot boundary column kinds; None is last at 8, so an unset field reads as CutOff, which is
 * 0.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource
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
