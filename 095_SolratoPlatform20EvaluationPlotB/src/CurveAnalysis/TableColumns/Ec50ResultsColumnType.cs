/*
 * Columns of the EC50 results table, from group and control names to confidence limits and fit
 * message.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public enum Ec50ResultsColumnType
    {
        GroupName,
        ControlName,
        NonControlName,
        RelativePotency,
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh,
        FitMessage
    }
}
