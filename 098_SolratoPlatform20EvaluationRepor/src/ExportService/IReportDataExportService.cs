/*
 * Declares the report data export service together with the JSON-or-XML choice for external export
 * and the file type for the report tool. Both operations take an evaluation name, a progress
 * service and an audit trail provider. One builds a ReportEvaluation; the other returns an
 * external export result in the requested format.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Common;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    public enum ExternalExportFormat
    {
        /// <summary>
        /// Json is the zero value, so an unset format defaults to it.
        /// </summary>
        Json,
        Xml
    }

    public interface IReportDataExportService
    {
        EvaluationForExternalExportResult GetEvaluationForExternalExportAsXmlOrJson(string evaluationName, bool isGxPMode, IProgressService progressService, IAuditTrailProvider auditTrailProvider, ExternalExportFormat externalExportFormat);

        ReportEvaluation CreateReportData(
            string evaluationName, 
            bool isGxPEvaluation,
            IProgressService progressService, 
            IAuditTrailProvider auditTrailProvider);
    }

    /// <summary>
    /// The File type used by report tool to create a report
    /// </summary>
    public enum ReportToolReportType
    {
        /// <summary>
        /// PowerPoint is the zero value and so the default.
        /// </summary>
        PowerPoint,
        PortableDocumentFormat
    }
}
