/*
 * Lists plot response types numbered 0 to 5; RelativeResponse is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
        Slope,
        Sd,
        Lrsd
    }
}
