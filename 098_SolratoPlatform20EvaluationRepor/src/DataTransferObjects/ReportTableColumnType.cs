/*
 * Lists four column data types; Boolean is the zero value and so the default.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportTableColumnType
    {
        Boolean,
        Date,
        Number,
        String
    }
}
