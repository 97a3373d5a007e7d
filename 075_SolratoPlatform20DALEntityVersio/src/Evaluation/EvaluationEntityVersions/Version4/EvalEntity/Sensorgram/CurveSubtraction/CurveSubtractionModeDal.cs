/*
 * Sensorgram curve subtraction mode: none, a blank definition, or a whole cycle. NoSubtraction at
 * 0 is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction = 0,
        SubtractBlankDefinition = 1,
        SubtractCycle = 2,
    }
}
