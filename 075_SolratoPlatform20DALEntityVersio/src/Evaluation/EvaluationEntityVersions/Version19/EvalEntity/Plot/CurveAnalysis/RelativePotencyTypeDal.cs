/*
 * Lists ways to express relative potency; Factor is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public enum RelativePotencyTypeDal
    {
        Factor,
        Logarithmic,
        FactorPercent
    }
}
