/*
 * Callback asking the curve analysis tables to update.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    public interface IUpdateCurveAnalysisTablesCallback
    {
        void UpdateTables();
    }
}
