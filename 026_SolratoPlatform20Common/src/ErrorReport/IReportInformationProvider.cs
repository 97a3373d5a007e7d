namespace Solrato.Platform20.Common.ErrorReport
{
    // Since a collector is not created until the user clicks on the 'Report problem' button, the result is not fetched
    // until when the GenerateReport method is called. This might be changed later if it is too slow.
    public delegate void LogCollectionCompletedHandler();
    /// <summary>
    /// The kind of source a report provider reads from.
    /// </summary>
    public enum TypeOfProvider
    {
        SystemLogReader,
        EventViewReader,
        SystemInfoReader,
        InstrumentStatusReader,
        DebugLogReader
    }

    /// <summary>
    /// Interface for adding a SubReport to the Report.
    /// </summary>
    public interface IReportInformationProvider
    {
        /// <summary>
        /// The file name used for this provider's data in the report.
        /// </summary>
        string FileName { get; }

        string Data { get; }

        /// <summary>
        /// Fills Data; call it before reading Data.
        /// </summary>
        void CollectData();

        TypeOfProvider ProviderType { get; }
    }
}
