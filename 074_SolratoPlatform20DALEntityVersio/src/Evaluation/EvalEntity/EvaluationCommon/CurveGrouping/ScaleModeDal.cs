/*
 * Scale modes: Individual 0, Same 1, Manual 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }
}
