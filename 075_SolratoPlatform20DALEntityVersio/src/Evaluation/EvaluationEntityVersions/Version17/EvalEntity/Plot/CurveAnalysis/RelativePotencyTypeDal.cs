/*
 * Relative potency formats; Factor is 0 and FactorPercent is 2, after Logarithmic.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public enum RelativePotencyTypeDal
    {
        Factor,
        Logarithmic,
        FactorPercent
    }
}
