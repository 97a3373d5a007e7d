/*
 * Response kinds 0 to 3; Slope is 3 here but 1 in MeasuredValueTypeDal.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
        Slope
    }
}
