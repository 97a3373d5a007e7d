/*
 * Tabs of curve analysis: plot, result and settings tables.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public enum CurveAnalysisTabType
    {
        PlotTable,
        ResultTable,
        SettingsTable
    }
}
