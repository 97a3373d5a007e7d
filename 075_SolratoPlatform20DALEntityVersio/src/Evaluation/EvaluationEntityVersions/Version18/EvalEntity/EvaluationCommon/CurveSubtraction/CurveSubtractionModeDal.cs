/*
 * Enumerates curve subtraction modes, numbered implicitly from 0, so NoSubtraction is the default
 * value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle
    }
}
