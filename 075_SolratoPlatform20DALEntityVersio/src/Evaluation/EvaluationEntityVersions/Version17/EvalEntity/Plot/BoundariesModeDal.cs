/*
 * Boundary modes 0 to 4; None is 0 and the three cut-off modes take 1 to 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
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
