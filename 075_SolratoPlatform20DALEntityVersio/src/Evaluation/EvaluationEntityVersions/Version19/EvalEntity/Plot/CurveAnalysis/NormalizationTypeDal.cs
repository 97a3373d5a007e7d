/*
 * Lists normalization choices; None is 0 and so is the enum's default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public enum NormalizationTypeDal
    {
        None, Normalized, Restricted
    }
}
