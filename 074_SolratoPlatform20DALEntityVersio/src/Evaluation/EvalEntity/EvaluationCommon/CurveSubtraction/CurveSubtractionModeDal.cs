/*
 * Curve subtraction modes; NoSubtraction is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle,
    }
}
