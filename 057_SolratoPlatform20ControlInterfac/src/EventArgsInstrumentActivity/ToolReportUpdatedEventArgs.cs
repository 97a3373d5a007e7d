using System;
using System.Collections.Generic;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Custom event arguments class for tool report updated event for instruments
    /// </summary>
    public class ToolReportUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Complete Tool Report
        /// </summary>
        public string RtfReport { get; private set; }

        /// <summary>
        /// A Collection of all the separate pages of the whole report.
        /// </summary>
        public IReadOnlyList<string> RtfPages => _rtfPages;

        /// <summary>
        /// A folder class of the complete report.
        /// </summary>
        public ReportFolder ReportData { get; private set; }

        /// <summary>
        /// This holds a private copy of the pages, so changes to the caller's sequence are not seen
        /// here. It is null when no pages were given, so RtfPages can be null.
        /// </summary>
        private List<string> _rtfPages;

        /// <summary>
        /// Event argument for new Tool Report
        /// </summary>
        /// <param name="rtfReport">Complete Tool Report</param>
        /// <param name="rtfPages">Collection of all the separate pages of the whole report.</param>
        /// <param name="reportData">Folder class of the complete report.</param>
        public ToolReportUpdatedEventArgs(string rtfReport, IEnumerable<string> rtfPages, ReportFolder reportData)
        {
            RtfReport = rtfReport;
            // A null page sequence stays null instead of becoming an empty list.
            _rtfPages = rtfPages == null ? null : new List<string>(rtfPages);
            ReportData = reportData;
        }
    }
}
