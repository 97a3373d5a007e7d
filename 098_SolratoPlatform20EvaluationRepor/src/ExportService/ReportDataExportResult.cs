using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// The result from an operation asking to export a report.
    /// </summary>
    public class ReportDataExportResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportDataExportResult"/> class.
        /// </summary>
        public ReportDataExportResult()
        {
            // A new result starts successful with empty, non-null error texts, so appending with
            // += never starts from null.
            this.IsSuccess = true;
            this.ErrorDescription = string.Empty;
            this.ErrorDescriptionDetailed = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportDataExportResult"/> class.
        /// </summary>
        /// <param name="reportDataTransferId">The full report data transfer id returned from the export service.</param>
        public ReportDataExportResult(ReportDataTransferId reportDataTransferId)
        {
            this.IsSuccess = true;
            this.ErrorDescription = string.Empty;
            this.ErrorDescriptionDetailed = string.Empty;
            this.ReportDataTransferId = reportDataTransferId;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the report has successfully been exported.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets the detailed error description. The normal error message is intended for the user. This one during debugging.
        /// </summary>
        public string ErrorDescriptionDetailed { get; set; }

        /// <summary>
        /// Gets or sets a unique report id assigned by the export service. These ids can be used to match reports that differ only in their timestamps.
        /// </summary>
        public ReportDataTransferId ReportDataTransferId { get; set; }

        /// <summary>
        /// Merges a collection of export results together into one single result.
        /// </summary>
        /// <param name="allResults">Collection of report data export results.</param>
        /// <param name="itemName">The export item name used when an error occurred.</param>
        /// <returns>Combined result.</returns>
        public static ReportDataExportResult CombineResults(IEnumerable<ReportDataExportResult> allResults, string itemName)
        {
            // Successful results contribute nothing. Each failure appends its short and detailed
            // messages, each followed by a newline.
            var mergedResult = new ReportDataExportResult();
            var failedResults = allResults.Where(r => !r.IsSuccess);
            foreach (var errorResult in failedResults)
            {
                mergedResult.ErrorDescriptionDetailed +=
                    errorResult.ErrorDescription +
                    Environment.NewLine +
                    errorResult.ErrorDescriptionDetailed +
                    Environment.NewLine;
            }

            // Failure is decided by whether any detail text was collected. An empty input gives a
            // success. A failing result whose both messages are empty still adds two newlines, so
            // the merge reports failure.
            if (!string.IsNullOrEmpty(mergedResult.ErrorDescriptionDetailed))
            {
                mergedResult.IsSuccess = false;
                // The user message names only the item; the individual messages stay in the
                // detailed text.
                mergedResult.ErrorDescription = "'" + itemName + "' was exported with errors.";
            }

            return mergedResult;
        }
    }
}
