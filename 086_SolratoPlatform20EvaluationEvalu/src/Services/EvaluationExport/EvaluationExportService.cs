/*
 * Writes a whole evaluation into one spreadsheet workbook at a given path. ExportEvaluation writes
 * sections in a fixed order: audit trail (only when the audit trail creator reports it is
 * available), properties, report point table, solvent correction (only when a correction was
 * performed), then the evaluation items. Each section helper first checks the section's IsIncluded
 * flag in the export model. The item loop picks a per-kind exporter by the runtime type of each
 * view model. Those exporters are built in the constructor and all but two share one image
 * creator. A nested ProgressHandler turns each completed step into a percentage of the export
 * model's item count.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
// ReSharper disable RedundantBoolCompare

// ReSharper disable CommentTypo

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    public class EvaluationExportService
    {
        /// <summary>
        /// Items are exported in the order of this collection. An item gets a sheet only if the
        /// export model holds an included entry for its model Id.
        /// </summary>
        private readonly ICollection<EvaluationItemViewModel> _evaluationItemViewModels;
        private readonly EvaluationExportAuditTrailCreator _auditTrailCreator;
        private readonly EvaluationPropertiesViewModel _propertiesViewModel;
        private readonly ReportPointTableFactory _reportPointTableFactory;
        private readonly EvaluationExportServiceSensorgram _sensorgramExport;
        private readonly EvaluationExportServicePlot _plotExport;
        private readonly EvaluationExportServiceKineticsAffinity _kineticsAffinityExport;
        private readonly EvaluationExportServiceAuditTrail _auditTrailExport;
        private readonly EvaluationExportServiceEvaluationProperties _evaluationPropertiesExport;
        private readonly EvaluationExportServiceSolventCorrection _exportSolventCorrection;
        private readonly EvaluationExportServiceConcentration _concentrationExport;
        private readonly EvaluationExportServiceEpitopeBinning _epitopeBinningExport;
        private readonly SolventCorrectionViewModel _solventCorrectionViewModel;
        private readonly ConnectionStringParser _connectionStringParser;

        /// <summary>
        /// The same image creator goes to the sensorgram, plot, concentration, epitope binning,
        /// kinetics/affinity and solvent correction exporters. Epitope binning also gets the result
        /// updater, while the audit trail and properties exporters take no arguments.
        /// </summary>
        public EvaluationExportService(
            IEvaluationExportImageCreator evaluationExportImageCreator, 
            IEpitopeBinningResultUpdater epitopeBinningResultUpdater,
            ICollection<EvaluationItemViewModel> evaluationItemViewModels, 
            EvaluationExportAuditTrailCreator auditTrailCreator,
            EvaluationPropertiesViewModel propertiesViewModel, 
            ReportPointTableFactory reportPointTableFactory, 
            SolventCorrectionViewModel solventCorrectionViewModel,
            ConnectionStringParser connectionStringParser)
        {
            _evaluationItemViewModels = evaluationItemViewModels;
            _auditTrailCreator = auditTrailCreator;
            _propertiesViewModel = propertiesViewModel;
            _reportPointTableFactory = reportPointTableFactory;
            _sensorgramExport = new EvaluationExportServiceSensorgram(evaluationExportImageCreator);
            _plotExport = new EvaluationExportServicePlot(evaluationExportImageCreator);
            _concentrationExport = new EvaluationExportServiceConcentration(evaluationExportImageCreator);
            _epitopeBinningExport = new EvaluationExportServiceEpitopeBinning(evaluationExportImageCreator, epitopeBinningResultUpdater);
            _kineticsAffinityExport = new EvaluationExportServiceKineticsAffinity(evaluationExportImageCreator);
            _exportSolventCorrection = new EvaluationExportServiceSolventCorrection(evaluationExportImageCreator);
            _auditTrailExport = new EvaluationExportServiceAuditTrail();
            _evaluationPropertiesExport = new EvaluationExportServiceEvaluationProperties();
            _solventCorrectionViewModel = solventCorrectionViewModel;
            _connectionStringParser = connectionStringParser;
        }

        /// <summary>
        /// The using block disposes the workbook after the last section, and also when a section
        /// throws. Progress example: with 4 export items and the audit trail available, the first
        /// three ticks report 25, 50 and 75 percent.
        /// </summary>
        public void ExportEvaluation(string absoluteFileName, EvaluationExportModel exportModel, IProgressService progressService, EvaluationExportGxPMode exportGxPMode)
        {
            using (var workbook = new SpreadsheetWorkbook(absoluteFileName))
            {
                var itemCount = exportModel.ExportItems.Count();
                var progressHandler = new ProgressHandler(progressService, itemCount);

                // Both the sheet and its progress tick depend on availability; the model's
                // IsIncluded flag is only checked inside ExportAuditTrail.
                if (_auditTrailCreator.IsAuditTrailAvailable)
                {
                    ExportAuditTrail(exportModel, workbook);
                    progressHandler.Update();
                }

                ExportEvaluationProperties(exportModel, workbook);
                // This tick happens even when the properties section is excluded, because the
                // IsIncluded check sits inside the helper.
                progressHandler.Update();

                ExportReportPointTable(exportModel, workbook);
                progressHandler.Update();

                // The null check lets the service be built without a solvent correction view
                // model, in which case this section and its tick are skipped.
                if (_solventCorrectionViewModel != null && _solventCorrectionViewModel.SolventCorrectionPerformed)
                {
                    ExportSolventCorrection(exportModel, workbook);
                    progressHandler.Update();
                }

                ExportEvaluationItems(exportModel, progressHandler, exportGxPMode, workbook);
            }
        }

        private void ExportAuditTrail(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            if (exportModel.AuditTrailModel.IsIncluded == true)
                _auditTrailExport.ExportEvaluation("Audit trail", _auditTrailCreator, workbook);
        }

        private void ExportEvaluationProperties(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            if (exportModel.PropertiesModel.IsIncluded == true)
                _evaluationPropertiesExport.ExportEvaluation("Properties", _propertiesViewModel, _connectionStringParser, workbook);
        }

        private void ExportReportPointTable(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            if (exportModel.ReportPointTableModel.IsIncluded == true)
                EvaluationExportServiceReportPointTable.ExportEvaluation("Report point table", _reportPointTableFactory, workbook);
        }

        private void ExportSolventCorrection(EvaluationExportModel exportModel, SpreadsheetWorkbook workbook)
        {
            var itemModel = exportModel.SolventCorrectionModel;

            if (itemModel.IsIncluded == true)
                _exportSolventCorrection.ExportEvaluation("Solvent correction", itemModel, _solventCorrectionViewModel, workbook);
        }

        private void ExportEvaluationItems(EvaluationExportModel exportModel, ProgressHandler progressHandler,
            EvaluationExportGxPMode exportGxPMode, SpreadsheetWorkbook workbook)
        {
            foreach (var itemViewModel in _evaluationItemViewModels)
            {
                // Looks up the export settings by the item's model Id; a null result means the
                // export model has no entry for this item.
                var itemModel = exportModel.GetEvaluationItemModel(itemViewModel.ModelBase.Id);

                // Skipped items do not tick progress.
                if (itemModel == null || itemModel.IsIncluded == false)
                    continue;

                // Sensorgrams are exported from their ExportDataProvider, unlike the other kinds,
                // which pass the view model itself.
                if (itemViewModel is SensorgramViewModel)
                {
                    // The "as" cast gives null when the item model is not the sensorgram variant,
                    // and that value is passed on as is.
                    var model = itemModel as EvaluationExportSensorgramModel;
                    _sensorgramExport.ExportEvaluation(itemViewModel.ModelBase.Name, exportGxPMode, model, ((SensorgramViewModel)itemViewModel).ExportDataProvider, workbook);
                    progressHandler.Update();
                }
                else
                {
                    PlotViewModel viewModel;
                    viewModel = itemViewModel as PlotViewModel;
                    if (viewModel != null)
                    {
                        var model = itemModel as EvaluationExportPlotModel;
                        _plotExport.ExportEvaluation(itemViewModel.ModelBase.Name, exportGxPMode, model, viewModel, workbook);
                        progressHandler.Update();
                    }
                    else
                    {
                        // The kinetics/affinity, concentration and epitope binning checks below
                        // are separate ifs, not else-ifs. A view model matching more than one of
                        // these types would be exported and counted once per match.
                        KineticsAffinityViewModel affinityViewModel;

                        affinityViewModel = itemViewModel as KineticsAffinityViewModel;
                        if (affinityViewModel != null)
                        {
                            var model = itemModel as EvaluationExportKineticsAffinityModel;
                            _kineticsAffinityExport.ExportEvaluation(itemViewModel.ModelBase.Name, exportGxPMode, model, affinityViewModel, workbook);
                            progressHandler.Update();
                        }

                        ConcentrationViewModel concentrationModel;
                        concentrationModel = itemViewModel as ConcentrationViewModel;
                        if (concentrationModel != null)
                        {
                            var model = itemModel as EvaluationExportConcentrationModel;
                            _concentrationExport.ExportEvaluation(itemViewModel.ModelBase.Name, exportGxPMode, model, concentrationModel, workbook);
                            progressHandler.Update();
                        }

                        EpitopeBinningViewModel epitopeBinningModel;
                        epitopeBinningModel = itemViewModel as EpitopeBinningViewModel;
                        if (epitopeBinningModel != null)
                        {
                            var model = itemModel as EvaluationExportEpitopeBinningModel;
                            _epitopeBinningExport.ExportEvaluation(itemViewModel.ModelBase.Name, exportGxPMode, model, epitopeBinningModel, workbook);
                            progressHandler.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts completed steps and reports each one as a percentage of the total given at
        /// construction.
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
                ++_itemCounter;
                // Uses double arithmetic, so 3 of 8 gives 37.5. A total of 0 gives infinity
                // instead of throwing.
                _progressService.Update((100.0 * _itemCounter) / _itemCount);
            }
        }
    }
}
