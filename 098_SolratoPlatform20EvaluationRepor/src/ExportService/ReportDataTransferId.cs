using System;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// Represents a unique report id assigned by the export service. These ids can be used to match reports that differ only in their timestamps.
    /// </summary>
    public class ReportDataTransferId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportDataTransferId"/> class.
        /// </summary>
        /// <param name="evaluationId">The Evaluation id.</param>
        /// <param name="reportId">The report id.</param>
        /// <param name="reportEvalautionChecksum">The report evaluation checksum.</param>
        /// <param name="reportMetadataChecksum">The report metadata checksum.</param>
        public ReportDataTransferId(Guid evaluationId, string reportId, string reportEvalautionChecksum, string reportMetadataChecksum)
        {
            // The evaluation and metadata checksums are kept separately, so a change in either
            // part can be told apart.
            this.ReportId = reportId;
            this.EvaluationId = evaluationId;
            this.ReportEvaluationChecksum = reportEvalautionChecksum;
            this.ReportMetadataChecksum = reportMetadataChecksum;
        }

        /// <summary>
        /// Gets or sets the id assigned by the export service to this report.
        /// </summary>
        public string ReportId { get; set; }

        /// <summary>
        /// Gets or sets the evaluation id of the report.
        /// </summary>
        public Guid EvaluationId { get; set; }

        /// <summary>
        /// Gets or sets the checksum based on evaluation part.
        /// </summary>
        public string ReportEvaluationChecksum { get; set; }

        /// <summary>
        /// Gets or sets the checksum based on method part.
        /// </summary>
        public string ReportMetadataChecksum { get; set; }
    }
}
