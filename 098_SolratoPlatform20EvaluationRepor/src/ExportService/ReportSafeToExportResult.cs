namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// Contains all warnings or errors. Call the IsSafeToExportReport() method to get this object.
    /// </summary>
    public class ReportSafeToExportResult
    {
        /// <summary>
        /// Gets whether the data size of the evaluation is too large. If it is, the PowerPoint export function might experience performance issues.
        /// </summary>
        public bool IsLargeDataSizePerformanceWarning { get; }

        /// <summary>
        /// Gets whether there are too many sensorgrams being added to a jalviro. A jalviro can only contain 100 sensorgrams.
        /// </summary>
        public bool IsToManyCurvesForPptChartWarning { get; }

        /// <summary>
        /// Gets whether a report type has been set. Cannot export otherwise.
        /// </summary>
        public bool IsMissingReportTypeError { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSafeToExportResult"/> class.
        /// </summary>
        /// <param name="isLargeDataSizePerformanceWarning">True if the data size of the evaluation is too large.</param>
        /// <param name="isToManyCurvesForPptChartWarning">True if there is too many sensorgramss added to a jalviro.</param>
        /// <param name="isMissingReportTypeError">True if report type has not been set.</param>
        public ReportSafeToExportResult(
            bool isLargeDataSizePerformanceWarning,
            bool isToManyCurvesForPptChartWarning,
            bool isMissingReportTypeError)
        {
            // The three flags are fixed at construction. The two warnings allow an export, while a
            // missing report type blocks it.
            IsLargeDataSizePerformanceWarning = isLargeDataSizePerformanceWarning;
            IsToManyCurvesForPptChartWarning = isToManyCurvesForPptChartWarning;
            IsMissingReportTypeError = isMissingReportTypeError;
        }
    }
}
