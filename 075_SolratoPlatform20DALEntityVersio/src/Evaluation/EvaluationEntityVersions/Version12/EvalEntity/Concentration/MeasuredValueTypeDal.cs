/*
 * Says a measured value is a relative response or a slope.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public enum MeasuredValueTypeDal
    {
        RelativeResponse = 0,
        Slope = 1
    }
}
