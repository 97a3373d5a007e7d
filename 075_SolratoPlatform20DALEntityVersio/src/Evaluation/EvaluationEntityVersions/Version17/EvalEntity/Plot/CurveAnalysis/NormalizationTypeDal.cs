/*
 * Normalization choices; None is 0, then Normalized 1 and Restricted 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public enum NormalizationTypeDal
    {
        None,
        Normalized,
        Restricted
    }
}
