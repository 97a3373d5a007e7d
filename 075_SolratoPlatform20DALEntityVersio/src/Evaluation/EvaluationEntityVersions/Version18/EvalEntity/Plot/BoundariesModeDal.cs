/*
 * Boundary modes numbered from 0: None (the default), three cut-off variants, then Ranking.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    public enum BoundariesModeDal
    {
        None,
        CutOffControlBased,
        CutOffBindingLevelScreen,
        CutOffManual,
        Ranking
    }
}
