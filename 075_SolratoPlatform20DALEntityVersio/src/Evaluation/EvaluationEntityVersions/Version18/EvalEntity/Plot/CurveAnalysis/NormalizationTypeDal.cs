/*
 * Normalization choice: None (0, the default), Normalized or Restricted.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    public enum NormalizationTypeDal
    {
        None,
        Normalized,
        Restricted
    };
}
