/*
 * Kinds of boundary column for the points of a plot curve.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.CurvePointSource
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

        /// <summary>
        /// None comes last, so its value is 8, not 0. A field of this type that was never set holds
        /// CutOff, not None.
        /// </summary>
        None
    }
}
