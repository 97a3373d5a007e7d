namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// Represents the result of the evaluation report export to external format.
    /// </summary>
    public class EvaluationForExternalExportResult
    {
        /// <summary>
        /// Report data in desired export format as string.
        /// </summary>
        private readonly string _reportDataAsJsonOrXml;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationForExternalExportResult"/> class.
        /// </summary>
        /// <param name="result">The result of the export operation</param>
        /// <param name="externalExportFormat">The export format</param>
        /// <param name="reportDataAsJsonOrXml">The Json or Xml representation (depends on ExportFormat)of the report data</param>
        public EvaluationForExternalExportResult(ReportDataExportResult result, ExternalExportFormat externalExportFormat, string reportDataAsJsonOrXml)
        {
            // One string holds either format; ExternalExportFormat decides which accessor may
            // return it.
            _reportDataAsJsonOrXml = reportDataAsJsonOrXml;
            Result = result;
            ExternalExportFormat = externalExportFormat;
        }

        /// <summary>
        /// Gets the result of the report data export to platform export format.
        /// </summary>
        public ReportDataExportResult Result { get; }

        /// <summary>
        /// Gets the format in which the report data has been exported.
        /// </summary>
        public ExternalExportFormat ExternalExportFormat { get; }

        /// <summary>
        /// Gets report data as Xml
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if has been requested Json format</exception>
        public string ReportDataXml
        {
            get
            {
                // Reading the accessor that does not match the requested format throws
                // InvalidOperationException instead of returning the wrong text.
                if (ExternalExportFormat == ExternalExportFormat.Xml)
                {
                    return _reportDataAsJsonOrXml;
                }

                throw new System.InvalidOperationException("Report data as XML is not available when the JSON format has been requested.");
            }
        }

        /// <summary>
        /// Gets report data as Json
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if has been requested Xml format</exception>
        public string ReportDataJson
        {
            get
            {
                if (ExternalExportFormat == ExternalExportFormat.Json)
                {
                    return _reportDataAsJsonOrXml;
                }

                throw new System.InvalidOperationException("Report data as JSON is not available when the XML format has been requested.");
            }
        }
    }
}
