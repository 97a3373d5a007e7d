/*
 * Builds an export snapshot of the open evaluation from its view models and, on the external path,
 * serializes it to JSON or XML. Both public entry points create a ProgressHandler sized to two
 * fixed steps plus one per evaluation item, then go through CreateReportEvaluation. That method
 * fills one ReportEvaluation in a fixed order: evaluation properties, the report point table when
 * requested, each evaluation item by its view model type, and finally the audit trail. Each step
 * except the audit trail appends a ReportDataExportResult to a list owned by the caller. The
 * external path folds that list into one overall result with ComposeResult and returns it with the
 * serialized text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Common.AppFileVersionInfo;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.Serializers;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Concentration;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.EpitopeBinning;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// Used to export opened evaluations to an exchangeable format. The export can be serialized e.g. to XML. This xml can then be
    /// exported to GxP. This code is separate from the main evaluation code to allow for easier extension and testing.
    /// </summary>
    public sealed class ReportDataExportService : IReportDataExportService
    {
        /// <summary>
        /// Logger named after this instance's runtime type; it writes only Info lines that trace
        /// generation and serialization.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The evaluation items to export, walked in enumeration order; its Count sizes the
        /// progress steps and appears in the log.
        /// </summary>
        private readonly ICollection<EvaluationItemViewModel> _evaluationItemViewModels;
        private readonly EvaluationPropertiesViewModel _propertiesViewModel;
        private readonly ReportPointTableFactory _reportPointTableFactory;
        private readonly ConnectionStringParser _connectionStringParser;
        /// <summary>
        /// Passed only to the image helper created for each epitope binning item; no other exporter
        /// receives it.
        /// </summary>
        private readonly Dispatcher _userInterfaceDispatcher;

        /// <summary>
        /// Stores the dependencies as given, with no null checks.
        /// </summary>
        public ReportDataExportService(
            ICollection<EvaluationItemViewModel> evaluationItemViewModels,
            ConnectionStringParser connectionStringParser,
            EvaluationPropertiesViewModel propertiesViewModel,
            ReportPointTableFactory reportPointTableFactory,
            Dispatcher userInterfaceDispatcher)
        {
            _logger = LogManager.Instance.GetLogger(GetType());

            _evaluationItemViewModels = evaluationItemViewModels;
            _connectionStringParser = connectionStringParser;
            _propertiesViewModel = propertiesViewModel;
            _reportPointTableFactory = reportPointTableFactory;
            _userInterfaceDispatcher = userInterfaceDispatcher;
        }

        /// <summary>
        /// Builds the evaluation without the report point table, so only the properties step runs
        /// before the items. The per-step results are gathered into a local list, but the caller
        /// receives only the ReportEvaluation, not a composed result.
        /// </summary>
        public ReportEvaluation CreateReportData(
            string evaluationName,
            bool isGxPEvaluation,
            IProgressService progressService,
            IAuditTrailProvider auditTrailProvider)
        {
            var itemCount = 2 + _evaluationItemViewModels.Count;
            var progressHandler = new ProgressHandler(progressService, itemCount);
            var results = new List<ReportDataExportResult>();

            return CreateReportEvaluation(evaluationName, isGxPEvaluation, auditTrailProvider, results, false, progressHandler);
        }

        /// <summary>
        /// Gets the evaluation for the external export.
        /// </summary>
        /// <param name="evaluationName">Name of the evaluation.</param>
        /// <param name="isGxPEvaluation">if set to <c>true</c> [is GxP evaluation].</param>
        /// <param name="progressService">The progress service.</param>
        /// <param name="auditTrailProvider">The audit trail provider.</param>
        /// <param name="externalExportFormat">The external export format.</param>
        /// <returns>The evaluation for the external export as XML or json.</returns>
        public EvaluationForExternalExportResult GetEvaluationForExternalExportAsXmlOrJson(
            string evaluationName,
            bool isGxPEvaluation,
            IProgressService progressService,
            IAuditTrailProvider auditTrailProvider,
            ExternalExportFormat externalExportFormat)
        {
            _logger.Info("Report data: Start generating ReportData for external export of evaluation " + evaluationName + ".");
            var results = new List<ReportDataExportResult>();
            // Generation runs in full, including the report point table, before the format is
            // examined. An unsupported format therefore throws only after all the generation work
            // and logging have happened.
            var evaluationExportRoot = CreateEvaluationExportRoot(evaluationName, isGxPEvaluation, auditTrailProvider, results, progressService);
            _logger.Info("Report data: Finished generation.");
            string serialized;
            switch (externalExportFormat)
            {
                case ExternalExportFormat.Json:
                    _logger.Info("Report data: Serializing to JSON.");
                    // Without the isXml flag the serializer writes JSON. The same export root
                    // feeds both formats, so the two outputs carry the same content.
                    serialized = new ExternalExportSerializer(evaluationExportRoot).SerializedExternalExportRoot;
                    _logger.Info("Report data: Finished serializing to JSON.");
                    break;

                case ExternalExportFormat.Xml:
                    _logger.Info("Report data: Serializing to XML.");
                    serialized = new ExternalExportSerializer(evaluationExportRoot, isXml: true).SerializedExternalExportRoot;
                    _logger.Info("Report data: Finished serializing to XML.");
                    break;

                default:
                    // Any format other than Json or Xml ends here, and no result is returned for
                    // it.
                    throw new ArgumentOutOfRangeException("externalExportFormat", externalExportFormat, null);
            }

            // ComposeResult reduces the per-step results gathered during generation to one overall
            // outcome, which is returned with the chosen format and the serialized text.
            return new EvaluationForExternalExportResult(ComposeResult(results), externalExportFormat, serialized);
        }

        /// <summary>
        /// Creates an instance of EvaluationExportRoot containing all ReportData for export of one evaluation.
        /// </summary>
        private EvaluationExportRoot CreateEvaluationExportRoot(
            string evaluationName,
            bool isGxPEvaluation,
            IAuditTrailProvider auditTrailProvider,
            List<ReportDataExportResult> results,
            IProgressService progressService)
        {
            // Two fixed steps, properties and report point table, plus one per item; with 3 items
            // the progress is split into 5 steps.
            var itemCount = 2 + _evaluationItemViewModels.Count;
            var progressHandler = new ProgressHandler(progressService, itemCount);
            var reportEvaluation = CreateReportEvaluation(evaluationName, isGxPEvaluation, auditTrailProvider, results, true, progressHandler);
            // The data format version written is 2; it is stored together with the product name,
            // product version and creation time.
            var dataFormatInformation = CreateDataFormatInformation(2);

            return new EvaluationExportRoot(reportEvaluation, dataFormatInformation);
        }

        /// <summary>
        /// Fills a new ReportEvaluation in place: each helper attaches its part to it and returns a
        /// result, which is appended to the caller's results list in step order. The properties and
        /// point table steps advance progress once each, and items advance it inside
        /// ExportEvaluationItems. The isIncludeReportPointTable flag decides whether the point
        /// table step runs at all.
        /// </summary>
        private ReportEvaluation CreateReportEvaluation(
            string evaluationName,
            bool isGxPEvaluation,
            IAuditTrailProvider auditTrailProvider,
            List<ReportDataExportResult> results, 
            bool isIncludeReportPointTable,
            ProgressHandler progressHandler)
        {
            var reportEvaluation = new ReportEvaluation { EvaluationName = evaluationName, IsGxPEvaluation = isGxPEvaluation };
            var evaluationPropertiesResult = ExportEvaluationProperties(reportEvaluation);
            results.Add(evaluationPropertiesResult);
            progressHandler.Update();

            if (isIncludeReportPointTable)
            {
                var reportPointTableResult = ExportReportPointTable(reportEvaluation);
                results.Add(reportPointTableResult);
                progressHandler.Update();
            }

            var evaluationItemResults = ExportEvaluationItems(progressHandler, reportEvaluation);
            results.AddRange(evaluationItemResults);

            // Runs after the items; it adds no entry to results and does not advance the progress.
            ReportExportServiceAuditTrail.ExportAuditTrail(auditTrailProvider, reportEvaluation);

            return reportEvaluation;
        }

        /// <summary>
        /// Create the report of how report data is structured when exporting.
        /// </summary>
        /// <param name="dataFormatVersion">Version that should be used when exporting, normally the latest one.</param>
        /// <returns>Created data format information containing version of the data export format.</returns>
        private static DataFormatInformation CreateDataFormatInformation(int dataFormatVersion)
        {
            // The product name and version come from AppVersionReader.FileVersionInfo. The
            // timestamp below is the current local time together with its UTC offset.
            var fileVersionInfo = AppVersionReader.FileVersionInfo;
            return new DataFormatInformation
            {
                DataFormatVersion = dataFormatVersion,
                CreatedBySoftwareName = fileVersionInfo.ProductName,
                CreatedBySoftwareVersion = fileVersionInfo.ProductVersion,
                CreatedDateTime = DateToStringConverter.ToIso8601WithUtcOffset(DateTimeOffset.Now) // formatted eg 2008-09-15T15:53:00+05:00
            };
        }

        /// <summary>
        /// If any step failed, the merged result is marked failed and given a generic headline. Its
        /// detailed text then joins, for each failed step in order, that step's description and
        /// detailed text, each followed by a line break. If nothing failed, the merged result takes
        /// the ReportDataTransferId of the first step that has one, or none if no step has one. An
        /// empty list counts as no failure. Example: for steps [ok, failed A, failed B], the detail
        /// holds A's two texts followed by B's two texts.
        /// </summary>
        private static ReportDataExportResult ComposeResult(List<ReportDataExportResult> results)
        {
            var result = new ReportDataExportResult();
            if (results.Any(r => !r.IsSuccess))
            {
                result.IsSuccess = false;
                result.ErrorDescription = "The report data export has errors." + Environment.NewLine;
                foreach (var innerResult in results)
                {
                    if (!innerResult.IsSuccess)
                    {
                        result.ErrorDescriptionDetailed += innerResult.ErrorDescription + Environment.NewLine + innerResult.ErrorDescriptionDetailed + Environment.NewLine;
                    }
                }
            }
            else
            {
                var transferResult = results.FirstOrDefault(x => x.ReportDataTransferId != null);
                if (transferResult != null)
                {
                    result.ReportDataTransferId = transferResult.ReportDataTransferId;
                }
            }

            return result;
        }

        private ReportDataExportResult ExportEvaluationProperties(ReportEvaluation reportEvaluation)
        {
            return ReportExportServiceEvaluationProperties.ExportEvaluation(_connectionStringParser, _propertiesViewModel, reportEvaluation);
        }

        /// <summary>
        /// Builds the point table through the factory, under the fixed label "Report point table";
        /// only the external export path calls this.
        /// </summary>
        private ReportDataExportResult ExportReportPointTable(ReportEvaluation reportEvaluation)
        {
            return ReportExportServiceReportPointTable.ExportEvaluation("Report point table", _reportPointTableFactory, reportEvaluation);
        }

        /// <summary>
        /// Dispatches each item by view model type to the matching exporter, adding one result and
        /// one progress step per match. The sensorgram and plot branches skip to the next item as
        /// soon as they match. The kinetics/affinity, concentration and epitope binning branches
        /// don't skip, so the later type checks still run on the same item. An item of none of the
        /// five types adds no result and no progress step.
        /// </summary>
        private List<ReportDataExportResult> ExportEvaluationItems(ProgressHandler progressHandler, ReportEvaluation reportEvaluation)
        {
            var reportDataExportResults = new List<ReportDataExportResult>();

            _logger.Info(FormattableString.Invariant($"Report data: Generating for {_evaluationItemViewModels.Count} evaluation items."));

            foreach (var evaluationItem in _evaluationItemViewModels)
            {
                // The as cast yields null for any other type, so a non-match just falls through to
                // the next check.
                var sensorgramViewModel = evaluationItem as SensorgramViewModel;
                if (sensorgramViewModel != null)
                {
                    _logger.Info("Report data: Sensorgram " + evaluationItem.ModelBase.Name);
                    var result = ReportExportServiceSensorgram.ExportEvaluation(evaluationItem.ModelBase.Name, sensorgramViewModel.ExportDataProvider,
                        reportEvaluation);
                    reportDataExportResults.Add(result);
                    progressHandler.Update();
                    continue;
                }

                var plotBaseViewModel = evaluationItem as PlotViewModel;
                if (plotBaseViewModel != null)
                {
                    _logger.Info("Report data: Plot " + evaluationItem.ModelBase.Name);
                    var result = ReportExportServicePlot.ExportEvaluation(evaluationItem.ModelBase.Name, plotBaseViewModel,
                        reportEvaluation);
                    reportDataExportResults.Add(result);
                    progressHandler.Update();
                    continue;
                }

                var kineticsAffinityViewModel = evaluationItem as KineticsAffinityViewModel;
                if (kineticsAffinityViewModel != null)
                {

                    _logger.Info("Report data: Kinetics/Affinity " + evaluationItem.ModelBase.Name);
                    var result = ReportExportServiceKineticsAffinity.ExportEvaluation(evaluationItem.ModelBase.Name, kineticsAffinityViewModel, reportEvaluation);
                    reportDataExportResults.Add(result);
                    progressHandler.Update();
                }

                var concentrationViewModel = evaluationItem as ConcentrationViewModel;
                if (concentrationViewModel != null)
                {
                    _logger.Info("Report data: Concentration " + evaluationItem.ModelBase.Name);
                    var result = ReportExportServiceConcentration.ExportEvaluation(evaluationItem.ModelBase.Name, concentrationViewModel, reportEvaluation);
                    reportDataExportResults.Add(result);
                    progressHandler.Update();
                }

                var epitopeBinningViewModel = evaluationItem as EpitopeBinningViewModel;
                if (epitopeBinningViewModel != null)
                {
                    _logger.Info("Report data: Epitope binning " + evaluationItem.ModelBase.Name);
                    // A fresh image helper bound to the UI dispatcher is created for each epitope
                    // binning item and passed to its exporter.
                    var imageHelper = new ReportExportServiceImageHelper(_userInterfaceDispatcher);
                    var result = ReportExportServiceEpitopeBinning.ExportEvaluation(
                        evaluationItem.ModelBase.Name, 
                        epitopeBinningViewModel, 
                        reportEvaluation,
                        imageHelper);
                    reportDataExportResults.Add(result);
                    progressHandler.Update();
                }
            }

            return reportDataExportResults;
        }

        /// <summary>
        /// Turns completed steps into a percentage of the planned step count. Example: with 3 items
        /// the count is 2 + 3 = 5, so successive Update calls report 20, 40, 60, 80 and 100. The
        /// planned count is at least 2, so the division never divides by zero.
        /// </summary>
        private class ProgressHandler
        {
            private readonly IProgressService _progressService;
            private int _itemCounter;
            private readonly int _itemCount;

            public ProgressHandler(IProgressService progressService, int itemCount)
            {
                _progressService = progressService;
                _itemCounter = 0;
                _itemCount = itemCount;
            }

            /// <summary>
            /// Increments the number of completed items that are exported and updates the progress service.
            /// </summary>
            public void Update()
            {
                _itemCounter++;
                // Multiplying by 100d first makes the division floating point; with a count of 3,
                // the first update reports 33.33… rather than 0.
                _progressService.Update(100d * _itemCounter / _itemCount);
            }
        }
    }
}
