/*
 * Lists result status levels from None through High; None is the zero value and so the default.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportResultStatusType
    {
        None,
        Inform,
        Success,
        Medium,
        High
    }
}
