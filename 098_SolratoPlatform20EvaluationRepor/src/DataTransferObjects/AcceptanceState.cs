// ReSharper disable InconsistentNaming
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    /// <summary>
    /// No member has an explicit value, so Undecided is 0 and is the default.
    /// </summary>
    public enum AcceptanceState
    {
        Undecided,
        Accepted,
        Rejected,
        Uncertain
    }
}
