/*
 * Curve subtraction modes; NoSubtraction is 0, so an unset mode reads as NoSubtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,

        SubtractBlankDefinition,

        SubtractCycle,
    }
}
