/*
 * Three curve subtraction modes; NoSubtraction is 0, so an unset field reads as it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle
    }
}
