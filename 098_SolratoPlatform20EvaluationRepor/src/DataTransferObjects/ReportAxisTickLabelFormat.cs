/*
 * Lists the axis tick label formats; NoLabels is the zero value and so the default.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportAxisTickLabelFormat
    {
        NoLabels,
        Integer,
        Float,
        Scientific
    }
}
