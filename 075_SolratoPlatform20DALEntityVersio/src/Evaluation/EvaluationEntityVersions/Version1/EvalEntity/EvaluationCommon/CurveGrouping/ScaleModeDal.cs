/*
 * Scale modes coded 0 to 2; Individual, at 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual = 0,
        Same = 1,
        Manual = 2
    }
}
