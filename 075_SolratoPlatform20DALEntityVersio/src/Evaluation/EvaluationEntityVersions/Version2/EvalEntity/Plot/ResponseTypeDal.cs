/*
 * Three response types; RelativeResponse is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse
    }
}
