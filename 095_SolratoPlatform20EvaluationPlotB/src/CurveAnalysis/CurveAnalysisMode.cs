/*
 * Curve analysis kinds: None, Pla or Ec50.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public enum CurveAnalysisMode
    {
        None,
        Pla,
        Ec50
    }
}
