/*
 * Scale modes: Individual 0 (the default), Same 1, Manual 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }
}
