/*
 * Chooses relative, absolute or adjusted response.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse = 0,
        AbsoluteResponse = 1,
        AdjustedResponse = 2
    }
}
