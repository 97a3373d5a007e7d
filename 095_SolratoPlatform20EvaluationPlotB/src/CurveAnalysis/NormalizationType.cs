/*
 * Normalization options for curve analysis: None, Normalized or Restricted.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public enum NormalizationType
    {
        None,
        Normalized,
        Restricted
    }
}
