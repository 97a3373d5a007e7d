/*
 * Lists four acceptance states; Undecided is the zero value, so an unset field defaults to it.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportAcceptanceState
    {
        Undecided,
        Accepted,
        Rejected,
        Uncertain
    }
}
