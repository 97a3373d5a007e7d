/*
 * Two measured value kinds, 0 and 1; the trailing comma after Slope adds no member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum MeasuredValueTypeDal
    {
        RelativeResponse,
        Slope,
    }
}
