using System.IO;
using System.Diagnostics.CodeAnalysis;

using Solrato.Platform20.Common.Model.ProjectManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Framework.Common.DataSerialisingSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ProcessingWrappers.Models;
using Solrato.Platform20.Common.Report;
using Solrato.Platform20.Common.ReportEngine;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.BindingPlot.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.BindingPlot.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.BindingPlot.ViewModels.Series;
using Solrato.Platform20.Evaluation.EvaluationManagement.Concentration.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Concentration.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Evaluation.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationCurve.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationCurve.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.KineticsAffinity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.KineticsAffinity.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Plot.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels.Regions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels.Regions.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels.RegionWrappers.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels.RenderInfo;
using Solrato.Platform20.Evaluation.EvaluationManagement.Sensorgram.ViewModels.Sensorgram;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.EpitopeBinning.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.KineticsAffinity.ViewModels.Plot;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Rendering;
using Solrato.Platform20.Common.ViewModels.Report;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.BinChart.ViewModels;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// Output format for the external export of an evaluation.
    /// </summary>
    public enum ExternalExportFormat
    {
        Json,
        Xml
    }

    /// <summary>
    /// Builds the evaluation data for reports and for external export.
    /// </summary>
    public interface IReportDataExportService
    {
        /// <summary>
        /// Returns the named evaluation serialised as JSON or XML, chosen by externalExportFormat.
        /// The GxP flag, progress service and audit trail provider are passed in by the caller
        /// rather than looked up here.
        /// </summary>
        EvaluationForExternalExportResult GetEvaluationForExternalExportAsXmlOrJson(string evaluationName, bool isGxPMode, IProgressService progressService, IAuditTrailProvider auditTrailProvider, ExternalExportFormat externalExportFormat);

        /// <summary>
        /// Builds the report object model for the named evaluation, without serialising it to JSON
        /// or XML.
        /// </summary>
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
        /// Office slide deck output.
        /// </summary>
        PowerPoint,
        /// <summary>
        /// PDF output.
        /// </summary>
        PortableDocumentFormat
    }
}
