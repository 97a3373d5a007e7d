/*
 * Columns of the EC50 settings table: names, relative potency, Rlo, Rhi, A2, Chi2, function, fit
 * message.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public enum Ec50SettingsColumnType
    {
        GroupName,
        SeriesName,
        RelativePotency,
        Rlo,
        Rhi,
        A2,
        Chi2,
        Function,
        FitMessage
    }
}
