/*
 * Selects how a curve is subtracted in the sensorgram view. NoSubtraction is 0 and therefore the
 * default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction = 0,
        SubtractBlankDefinition = 1,
        SubtractCycle = 2,
    }
}
