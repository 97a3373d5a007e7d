/*
 * Ways to express relative potency: factor, logarithmic, or factor percent.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public enum RelativePotencyType
    {
        Factor,
        Logarithmic,
        FactorPercent
    }
}
