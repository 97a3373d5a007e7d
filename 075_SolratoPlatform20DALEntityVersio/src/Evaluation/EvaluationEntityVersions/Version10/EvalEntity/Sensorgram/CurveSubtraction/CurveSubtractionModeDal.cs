/*
 * Chooses how curves are subtracted. NoSubtraction is 0, so an unset value subtracts nothing.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle
    }
}
