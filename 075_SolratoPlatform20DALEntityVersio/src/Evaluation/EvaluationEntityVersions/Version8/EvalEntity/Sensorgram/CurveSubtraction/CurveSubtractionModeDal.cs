/*
 * Modes for subtracting sensorgram curves. NoSubtraction is value 0 and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,

        SubtractBlankDefinition,

        SubtractCycle
    }
}
