/*
 * Three scale modes valued 0 to 2; an unset value reads as Individual.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }
}
