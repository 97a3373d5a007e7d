namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    /// <summary>
    /// A row of the curve-analysis tables: a fitted curve, a curve group or a control/sample result.
    /// </summary>
    public interface ICurveAnalysisPointSource
    {
    }
}
