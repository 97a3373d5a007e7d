/*
 * Chooses curve subtraction: none, a blank definition, or a cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction = 0,
        SubtractBlankDefinition = 1,
        SubtractCycle = 2,
    }
}
