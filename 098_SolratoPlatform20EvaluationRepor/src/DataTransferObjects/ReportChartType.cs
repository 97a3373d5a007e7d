/*
 * Lists two chart types; Line is the zero value, so an unset field reads as Line.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportChartType
    {
        Line,
        Scatter
    }
}
