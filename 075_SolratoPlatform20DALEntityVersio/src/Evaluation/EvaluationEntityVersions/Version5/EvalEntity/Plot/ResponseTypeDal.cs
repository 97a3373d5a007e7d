/*
 * Plotted response: relative, absolute or adjusted; RelativeResponse is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
    }
}
