/*
 * Columns of the Pla settings table: group, Low, High, their percents, fit message.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public enum PlaSettingsColumnType
    {
        GroupName,
        Low,
        High,
        LowPercent,
        HighPercent,
        FitMessage
    }
}
