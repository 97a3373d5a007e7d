/*
 * Relative potency display: Factor (0, the default), Logarithmic or FactorPercent.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    public enum RelativePotencyTypeDal
    {
        Factor,
        Logarithmic,
        FactorPercent
    };
}
