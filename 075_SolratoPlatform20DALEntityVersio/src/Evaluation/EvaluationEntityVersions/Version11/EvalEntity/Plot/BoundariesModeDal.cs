/*
 * Chooses how plot boundaries are set: none, one of three cut-off modes, or ranking.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum BoundariesModeDal
    {
        None = 0,
        CutOffControlBased = 1,
        CutOffBindingLevelScreen = 2,
        CutOffManual = 3,
        Ranking = 4
    }
}
