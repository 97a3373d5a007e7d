/*
 * Where axis values come from: report point, table column, or combined.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public enum AxisSource
    {
        ReportPoint,
        TableColumn,
        Combined
    }
}
