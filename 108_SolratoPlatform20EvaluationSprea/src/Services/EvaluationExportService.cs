/*
 * Writes one spreadsheet workbook for an evaluation. It first writes the fixed sections (audit
 * trail, properties, report point table, solvent correction), then one export for each included
 * evaluation item. Each item goes to a per-type exporter chosen by testing the item's view model
 * type. The constructor builds these exporters once and gives the shared image creator to the ones
 * that render charts. Each section and item checks its IsIncluded flag in the export model. After
 * each step, a nested ProgressHandler reports a percentage based on the number of export items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Service to export evaluation data to either CSV or XLSX depending on the model given as a constructor parameter
    /// </summary>
    public class EvaluationExportService
    {
        /// <summary>
        /// The iteration order of this collection sets the order in which evaluation items are
        /// written to the workbook.
        /// </summary>
        private readonly ICollection<EvaluationItemViewModel> _evaluationItemViewModels;
        private readonly IEvaluationExportAuditTrailCreator _auditTrailCreator;
        private readonly EvaluationPropertiesViewModel _propertiesViewModel;
        private readonly ReportPointTableFactory _reportPointTableFactory;

        /// <summary>
        /// The exporters live as long as the service and are reused on every ExportEvaluation call.
        /// The audit trail exporter resets its anchor at the start of each export.
        /// </summary>
        private readonly EvaluationExportServiceSensorgram _sensorgramExport;
        private readonly EvaluationExportServicePlot _plotExport;
        private readonly EvaluationExportServiceKineticsAffinity _kineticsAffinityExport;
        private readonly EvaluationExportServiceAuditTrail _auditTrailExport;
        private readonly EvaluationExportServiceEvaluationProperties _evaluationPropertiesExport;
        private readonly EvaluationExportServiceSolventCorrection _exportSolventCorrection;
        private readonly EvaluationExportServiceConcentration _concentrationExport;
        private readonly EvaluationExportServiceEpitopeBinning _epitopeBinningExport;

        /// <summary>
        /// May be null. ExportEvaluation checks it before touching the solvent correction step.
        /// </summary>
        private readonly SolventCorrectionViewModel _solventCorrectionViewModel;
        private readonly ConnectionStringParser _connectionStringParser;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evaluationExportImageCreator">Image Creator</param>
        /// <param name="evaluationItemViewModels">Evaluation items</param>
        /// <param name="auditTrailCreator">Creator for audit trail export data</param>
        /// <param name="propertiesViewModel">Evaluation properties to export</param>
        /// <param name="reportPointTableFactory">Report point export data</param>
        /// <param name="epitopeBinningResultUpdater">Updater for epitope binning results</param>
        /// <param name="solventCorrectionViewModel">Solvent correction</param>
        /// <param name="connectionStringParser">Connection string parser</param>
        public EvaluationExportService(
            IEvaluationExportImageCreator evaluationExportImageCreator,
            IEpitopeBinningResultUpdater epitopeBinningResultUpdater,
            ICollection<EvaluationItemViewModel> evaluationItemViewModels,
            IEvaluationExportAuditTrailCreator auditTrailCreator,
            EvaluationPropertiesViewModel propertiesViewModel,
            ReportPointTableFactory reportPointTableFactory,
            SolventCorrectionViewModel solventCorrectionViewModel,
            ConnectionStringParser connectionStringParser)
        {
            _evaluationItemViewModels = evaluationItemViewModels;
            _auditTrailCreator = auditTrailCreator;
            _propertiesViewModel = propertiesViewModel;
            _reportPointTableFactory = reportPointTableFactory;

            // The chart-producing exporters share one image creator, so all of their rendering
            // goes through the same UI dispatcher.
            _sensorgramExport = new EvaluationExportServiceSensorgram(evaluationExportImageCreator);
            _plotExport = new EvaluationExportServicePlot(evaluationExportImageCreator);
            _concentrationExport = new EvaluationExportServiceConcentration(evaluationExportImageCreator);
            // Only the epitope binning exporter also receives the result updater, for refreshing
            // results and reading or setting curve selection on the UI thread.
            _epitopeBinningExport = new EvaluationExportServiceEpitopeBinning(evaluationExportImageCreator, epitopeBinningResultUpdater);
            _kineticsAffinityExport = new EvaluationExportServiceKineticsAffinity(evaluationExportImageCreator);
            _exportSolventCorrection = new EvaluationExportServiceSolventCorrection(evaluationExportImageCreator);
            // The audit trail and properties exporters take no image creator.
            _auditTrailExport = new EvaluationExportServiceAuditTrail();
            _evaluationPropertiesExport = new EvaluationExportServiceEvaluationProperties();

            _solventCorrectionViewModel = solventCorrectionViewModel;
            _connectionStringParser = connectionStringParser;
        }

        /// <summary>
        /// Export evaluation given in constructor according to model given in constructor
        /// </summary>
        /// <param name="absoluteFileName">Where to save evaluation</param>
        /// <param name="exportModel">Type of export</param>
        /// <param name="progressService">Progress service</param>
        /// <param name="exportGxPMode">ExportGxP mode</param>
        /// <param name="evaluationUnsavedChangesChecker">Unsaved changes checker</param>
        public void ExportEvaluation(string absoluteFileName, EvaluationExportModel exportModel, IProgressService progressService, EvaluationExportGxPMode exportGxPMode, IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker)
        {
            // The workbook is disposed when the using block ends, whether the export finishes or
            // throws part-way.
            using (var workbook = new SpreadsheetWorkbook(absoluteFileName))
            {
                // The number of export items is the progress denominator. Every Update call adds
                // one step, including calls for sections that turn out to be excluded.
                var itemCount = exportModel.ExportItems.Count();
                var progressHandler = new ProgressHandler(progressService, itemCount);

                // This step and its progress tick depend only on availability. IsIncluded is
                // checked inside ExportAuditTrail, so an excluded but available audit trail still
                // advances progress.
                if (_auditTrailCreator.IsAuditTrailAvailable)
                {
                    ExportAuditTrail(exportModel, workbook);
                    progressHandler.Update();
                }

                // The properties and report point table steps each advance progress once on every
                // export, whether or not they are included.
                ExportEvaluationProperties(exportModel, evaluationUnsavedChangesChecker, workbook);
                progressHandler.Update();

                ExportReportPointTable(exportModel, workbook);
                progressHandler.Update();

                // The null check comes first, so a missing solvent correction view model skips the
                // step and its progress tick. Otherwise the step and tick run only when solvent
                // correction was performed.
                if (_solventCorrectionViewModel != null && _solventCorrectionViewModel.SolventCorrectionPerformed)
                {
                    ExportSolventCorrection(exportModel, workbook);
                    progressHandler.Update();
                }

                // Evaluation items are exported last, after all the fixed sections.
                ExportEvaluationItems(exportModel, progressHandler, exportGxPMode, workbook);
            }
        }

        private void ExportAuditTrail(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            if (exportModel.AuditTrailModel.IsIncluded)
            {
                // The first argument serves as the worksheet name and as the title cell at the top
                // of that sheet.
                _auditTrailExport.ExportEvaluation("Audit trail", _auditTrailCreator, workbook);
            }
        }

        private void ExportEvaluationProperties(EvaluationExportModel exportModel, IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker, SpreadsheetWorkbook workbook)
        {
            if (exportModel.PropertiesModel.IsIncluded)
            {
                _evaluationPropertiesExport.ExportEvaluation("Properties", _propertiesViewModel, _connectionStringParser, evaluationUnsavedChangesChecker, workbook);
            }
        }

        private void ExportReportPointTable(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            if (exportModel.ReportPointTableModel.IsIncluded)
            {
                // The report point table exporter is static, so no instance is kept for it.
                EvaluationExportServiceReportPointTable.ExportEvaluation("Report point table", _reportPointTableFactory, workbook);
            }
        }

        private void ExportSolventCorrection(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            var model = exportModel.SolventCorrectionModel;
            if (model.IsIncluded)
            {
                _exportSolventCorrection.ExportEvaluation("Solvent correction", model, _solventCorrectionViewModel, workbook);
            }
        }

        private void ExportEvaluationItems(EvaluationExportModel exportModel, ProgressHandler progressHandler, EvaluationExportGxPMode exportGxPMode, SpreadsheetWorkbook workbook)
        {
            // Each item's export settings are looked up by its model id. Items without settings,
            // or with settings marked as not included, are skipped without a progress tick.
            foreach (var evaluationItem in _evaluationItemViewModels)
            {
                // Returns null when the export model holds no settings for this id. The item is
                // then skipped.
                var itemModelBase = exportModel.GetEvaluationItemModel(evaluationItem.ModelBase.Id);
                if (itemModelBase != null && itemModelBase.IsIncluded)
                {
                    if (evaluationItem is SensorgramViewModel sensorgramViewModel)
                    {
                        // The as cast gives null when the settings are not of the sensorgram model
                        // type, and that null is passed on to the exporter. The same holds in the
                        // branches below.
                        var evaluationExportSensorgramModel = itemModelBase as EvaluationExportSensorgramModel;
                        // The sensorgram exporter takes the view model's ExportDataProvider rather
                        // than the view model itself.
                        _sensorgramExport.ExportEvaluation(evaluationItem.ModelBase.Name, exportGxPMode, evaluationExportSensorgramModel, sensorgramViewModel.ExportDataProvider, workbook);

                        progressHandler.Update();
                        // Continue ends this item's handling once it has been exported as a
                        // sensorgram. The plot branch does the same.
                        continue;
                    }

                    if (evaluationItem is PlotViewModel plotViewModel)
                    {
                        var evaluationExportPlotModel = itemModelBase as EvaluationExportPlotModel;
                        _plotExport.ExportEvaluation(evaluationItem.ModelBase.Name, exportGxPMode, evaluationExportPlotModel, plotViewModel, workbook);

                        progressHandler.Update();
                        continue;
                    }

                    // The kinetics/affinity, concentration and epitope binning branches have no
                    // continue, so each of their type tests is evaluated in turn for the item.
                    if (evaluationItem is KineticsAffinityViewModel kineticsAffinityViewModel)
                    {
                        var evaluationExportKineticsAffinityModel = itemModelBase as EvaluationExportKineticsAffinityModel;
                        _kineticsAffinityExport.ExportEvaluation(evaluationItem.ModelBase.Name, exportGxPMode, evaluationExportKineticsAffinityModel, kineticsAffinityViewModel, workbook);

                        progressHandler.Update();
                    }

                    if (evaluationItem is ConcentrationViewModel concentrationViewModel)
                    {
                        var evaluationExportConcentrationModel = itemModelBase as EvaluationExportConcentrationModel;
                        _concentrationExport.ExportEvaluation(evaluationItem.ModelBase.Name, exportGxPMode, evaluationExportConcentrationModel, concentrationViewModel, workbook);

                        progressHandler.Update();
                    }

                    if (evaluationItem is EpitopeBinningViewModel epitopeBinningViewModel)
                    {
                        var evaluationExportModelEpitopeBinningModel = itemModelBase as EvaluationExportEpitopeBinningModel;
                        _epitopeBinningExport.ExportEvaluation(evaluationItem.ModelBase.Name, exportGxPMode, evaluationExportModelEpitopeBinningModel, epitopeBinningViewModel, workbook);

                        // Every exported item advances progress by exactly one step.
                        progressHandler.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Counts completed steps and reports them as a percentage of the item count given at
        /// construction, starting from zero.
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

            public void Update()
            {
                _itemCounter++;
                // The product is computed in int, then divided in double. For example, with an
                // item count of 3 the first Update reports 100 / 3 ≈ 33.33 and the third reports
                // 100.
                _progressService.Update((double)(100 * _itemCounter) / _itemCount);
            }
        }
    }
}
