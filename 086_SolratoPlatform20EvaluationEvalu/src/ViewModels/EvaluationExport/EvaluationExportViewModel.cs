/*
 * Builds the list of export entries for one evaluation and exports the included ones to an Excel
 * workbook. The list starts with fixed entries (audit trail when available, properties, report
 * point table, solvent correction when performed) and then adds one entry for each evaluation item
 * of a recognised kind. Each entry is created with this class as its callback. Through that
 * callback it reports selection, inclusion and error changes, so this class can keep a single
 * entry selected, show that entry's workspace view model, and re-query whether Export may run.
 * Export checks for pending updates and unsaved changes, asks for a file, then runs ExportToFile
 * inside a progress command that delegates to EvaluationExportService and reports back through the
 * dispatcher captured beforehand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    /// <summary>
    /// Each export item is constructed with "this", so the explicit
    /// IEvaluationExportItemViewModelCallback members below are how the items talk back to the
    /// list.
    /// </summary>
    public sealed class EvaluationExportViewModel : PropertyChangedNotifier, IDisposable, IEvaluationExportItemViewModelCallback
    {
        /// <summary>
        /// These two flags are read once in the constructor and decide whether the audit trail and
        /// solvent correction entries exist at all. A later change in the source objects does not
        /// add or remove those entries.
        /// </summary>
        private readonly bool _auditTrailAvailable;
        private readonly bool _solventCorrectionPerformed;
        private readonly EvaluationExportService _exportService;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;
        private readonly string _evaluationName;
        private readonly EvaluationExportGxPMode _exportGxPMode;
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;

        /// <summary>
        /// Backing field for CurrentWorkspaceViewModel. It holds the selected entry's workspace
        /// view model, or null while nothing is selected.
        /// </summary>
        private object _selectedViewModel;
        private EvaluationExportItemViewModel _selectedExportItem;
        private bool _disposed;

        public EvaluationExportModel ExportModel { get; }

        /// <summary>
        /// The order matters here. ExportModel must be assigned before the Create methods run,
        /// because they read its sub-models. The entries must exist before the first selection and
        /// the Update call.
        /// </summary>
        internal EvaluationExportViewModel(EvaluationExportModel exportModel,
            ConnectionStringParser connectionStringParser,
            string evaluationName,
            EvaluationExportGxPMode exportGxPMode,
            IEvaluationExportImageCreator evaluationExportImageCreator,
            IEpitopeBinningResultUpdater epitopeBinningResultUpdater,
            ICollection<EvaluationItemViewModel> evaluationItemViewModels,
            EvaluationPropertiesViewModel propertiesViewModel,
            ReportPointTableFactory reportPointTableFactory,
            EvaluationExportAuditTrailCreator auditTrailCreator,
            SolventCorrectionViewModel solventCorrectionViewModel,
            EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker,
            IDialogService dialogService,
            IProgressService progressService)
        {
            _dialogService = dialogService;
            _progressService = progressService;
            _evaluationName = evaluationName;
            ExportCommand = new DelegateCommand(Export, CanExport);
            _exportGxPMode = exportGxPMode;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
            _auditTrailAvailable = auditTrailCreator.IsAuditTrailAvailable;
            // A null solvent correction view model leaves the flag false, so no "Solvent
            // correction" entry is offered. The null is still passed on to the export service.
            if (solventCorrectionViewModel != null)
            {
                _solventCorrectionPerformed = solventCorrectionViewModel.SolventCorrectionPerformed;
            }
            _exportService = new EvaluationExportService(evaluationExportImageCreator,
                                                         epitopeBinningResultUpdater,
                                                         evaluationItemViewModels,
                                                         auditTrailCreator,
                                                         propertiesViewModel,
                                                         reportPointTableFactory,
                                                         solventCorrectionViewModel,
                                                         connectionStringParser);
            ExportModel = exportModel;
            ExportItems = new List<EvaluationExportItemViewModel>();
            CreateGenericExportItems();
            CreateEvaluationItemsExportItems(evaluationItemViewModels);
            // The generic entries come first, so the initial selection is "Audit trail" when an
            // audit trail is available and "Properties" otherwise.
            if (ExportItems.Any())
            {
                SelectedExportItem = ExportItems[0];
            }
            // Refreshes bindings to the list and re-evaluates CanExport, so the command's enabled
            // state matches the entries' initial inclusion and error states.
            Update();
        }

        public void Update()
        {
            RaisePropertyChanged(() => ExportItems);
            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Strips every character that Path.GetInvalidFileNameChars reports, one Replace per
        /// character, and leaves all other characters in place. For example, "Run: A?" becomes "Run
        /// A" on Windows. A null name makes the first Replace call throw.
        /// </summary>
        public static string CleanFileName(string fileName)
        {
            return Path.GetInvalidFileNameChars()
                       .Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
        }

        /// <summary>
        /// The order of these calls fixes the order of the fixed entries at the top of the list.
        /// </summary>
        private void CreateGenericExportItems()
        {
            if (_auditTrailAvailable)
            {
                ExportItems.Add(new EvaluationExportItemViewModel(ExportModel.AuditTrailModel, "Audit trail", this));
            }
            ExportItems.Add(new EvaluationExportItemViewModel(ExportModel.PropertiesModel, "Properties", this));
            ExportItems.Add(new EvaluationExportItemViewModel(ExportModel.ReportPointTableModel, "Report point table", this));
            if (_solventCorrectionPerformed)
            {
                ExportItems.Add(new EvaluationExportItemViewModel(ExportModel.SolventCorrectionModel, "Solvent correction", this));
            }
        }

        /// <summary>
        /// Null entries, and items of none of the five listed view model types, produce no export
        /// entry. For each recognised item, the matching sub-model is looked up in ExportModel by
        /// ModelBase.Id and shown under ModelBase.Name.
        /// </summary>
        private void CreateEvaluationItemsExportItems(IEnumerable<EvaluationItemViewModel> evaluationItemViewModels)
        {
            foreach (var evaluationItemViewModel in evaluationItemViewModels)
            {
                if (evaluationItemViewModel == null) continue;
                if (evaluationItemViewModel is SensorgramViewModel)
                {
                    CreateSensorgramExportItem(evaluationItemViewModel);
                    continue;
                }
                if (evaluationItemViewModel is PlotViewModel)
                {
                    CreatePlotExportItem(evaluationItemViewModel);
                    continue;
                }
                if (evaluationItemViewModel is ConcentrationViewModel)
                {
                    CreateConcentrationExportItem(evaluationItemViewModel);
                    continue;
                }

                if (evaluationItemViewModel is EpitopeBinningViewModel)
                {
                    CreateEpitopeBinningExportItem(evaluationItemViewModel);
                    continue;
                }
                if (evaluationItemViewModel is KineticsAffinityViewModel)
                {
                    CreateKineticsAffinityExportItem(evaluationItemViewModel);
                }
            }
        }

        /// <summary>
        /// This and the four Create methods below share one pattern and differ only in which
        /// ExportModel lookup they call.
        /// </summary>
        private void CreateKineticsAffinityExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var evaluationExportModel = ExportModel.GetKineticsAffinityModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(evaluationExportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreatePlotExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var evaluationExportModel = ExportModel.GetPlotModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(evaluationExportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreateConcentrationExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var evaluationExportModel = ExportModel.GetConcentrationModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(evaluationExportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreateEpitopeBinningExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var evaluationExportModel = ExportModel.GetEpitopeBinningModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(evaluationExportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreateSensorgramExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var evaluationExportModel = ExportModel.GetSensorgramModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(evaluationExportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        public DelegateCommand ExportCommand { get; }

        public List<EvaluationExportItemViewModel> ExportItems { get; }

        /// <summary>
        /// The reference-equality check skips the assignment and the change notification when the
        /// same object is set again.
        /// </summary>
        public object CurrentWorkspaceViewModel
        {
            get { return _selectedViewModel; }
            set
            {
                if (_selectedViewModel == value) return;
                _selectedViewModel = value;
                RaisePropertyChanged(() => CurrentWorkspaceViewModel);
            }
        }

        /// <summary>
        /// The setter always runs in full, even when the same entry is assigned again. It first
        /// clears the workspace and then sets it from the new entry. Assigning null deselects every
        /// entry and leaves the workspace null.
        /// </summary>
        public EvaluationExportItemViewModel SelectedExportItem
        {
            get { return _selectedExportItem; }
            set
            {
                _selectedExportItem = value;
                CurrentWorkspaceViewModel = null;
                if (_selectedExportItem != null)
                {
                    // Other entries keep their IsSelected state on this path. When an entry is
                    // clicked, ItemSelected has already deselected the others before it reaches
                    // this setter.
                    _selectedExportItem.IsSelected = true;
                    // No deselect because this may be called for selected items
                }
                else
                {
                    DeselectAllExportItemViewModels();
                }
                SetWorkspaceForSelectedListItem();
                RaisePropertyChanged(() => SelectedExportItem);
            }
        }

        private void DeselectAllExportItemViewModels()
        {
            foreach (var exportItem in ExportItems)
            {
                if (exportItem != null)
                {
                    exportItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Deselects the other entries before assigning, so only the reported entry remains marked
        /// as selected once the setter sets its IsSelected.
        /// </summary>
        void IEvaluationExportItemViewModelCallback.ItemSelected(EvaluationExportItemViewModel item)
        {
            DeselectAllOtherExportItemViewModels(item);
            SelectedExportItem = item;
        }

        /// <summary>
        /// CanExport depends on which entries are included, so every inclusion toggle must re-query
        /// the command.
        /// </summary>
        void IEvaluationExportItemViewModelCallback.ItemIncludedChanged()
        {
            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Errors on an included entry block the export, so an error change must also re-query the
        /// command.
        /// </summary>
        void IEvaluationExportItemViewModelCallback.HasErrorsChanged()
        {
            ExportCommand.RaiseCanExecuteChanged();
        }

        private void DeselectAllOtherExportItemViewModels(EvaluationExportItemViewModel selectedItem)
        {
            foreach (var exportItem in ExportItems)
            {
                if (exportItem != selectedItem)
                {
                    exportItem.IsSelected = false;
                }
            }
        }

        private void SetWorkspaceForSelectedListItem()
        {
            if (SelectedExportItem != null)
            {
                CurrentWorkspaceViewModel = SelectedExportItem.WorkspaceViewModel;
            }
        }

        /// <summary>
        /// The dispatcher is captured on the calling thread before the progress command starts, so
        /// ExportToFile can marshal its dialogs back to this thread.
        /// </summary>
        private void Export()
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            // The cleaned evaluation name only seeds the save dialog. The dialog writes the user's
            // chosen path back through the ref argument.
            var fileName = CleanFileName(_evaluationName);
            // Pending result updates are checked before unsaved changes. Each check shows its own
            // message and cancels the export when it returns true.
            if (_evaluationUnsavedChangesChecker.HasPendingResultUpdatesCheckAndDisplayMessage())
            {
                return;
            }
            if (_evaluationUnsavedChangesChecker.HasUnsavedChangesCheckAndDisplayMessage())
            {
                return;
            }
            var canSave = _dialogService.ShowSaveToFileDialog(ref fileName, "Excel workbook|*.xlsx", "xlsx", "Export evaluation", null);
            // A null result and a false result both count as the user cancelling the dialog, so
            // nothing is written.
            if (canSave == null || !(bool)canSave)
            {
                return;
            }
            // The lambda captures the chosen file name and the dispatcher, and the wrapper shows
            // "Exporting evaluation" progress while ExportToFile runs.
            var exportCommand = new ProgressShowingCommand(new DelegateCommand(() => ExportToFile(fileName, dispatcher)),
                _progressService, "Exporting evaluation", string.Empty);
            if (exportCommand.CanExecute(this))
            {
                exportCommand.Execute(this);
            }
        }

        /// <summary>
        /// Export is allowed only when at least one entry is included and no included entry has
        /// errors. Errors on excluded entries are ignored. For example, with three entries where
        /// two are included and one of those has errors, the result is false. With no entries
        /// included, the result is also false.
        /// </summary>
        private bool CanExport()
        {
            return ExportItems.Any(ei => ei.IsItemIncluded) && !ExportItems.Any(ei => ei.IsItemIncluded && ei.HasErrors);
        }

        /// <summary>
        /// Runs inside the progress command, so the dialogs go through the captured dispatcher.
        /// With a null dispatcher nothing is closed or shown: the export runs, and an exception
        /// is only logged.
        /// </summary>
        public void ExportToFile(string absoluteExportFileName, Dispatcher userInterfaceDispatcher)
        {
            // This stays null on success. Its value after the try block decides whether the error
            // dialog or the success dialog is shown.
            string errorMessage = null;
            try
            {
                _exportService.ExportEvaluation(absoluteExportFileName, ExportModel, _progressService, _exportGxPMode);
            }
            catch (IOException ex)
            {
                // IOException is caught before the general handler, and its message attributes the
                // failure to the target file already being open. Any other exception gets the
                // generic message. Both are logged.
                errorMessage = "Failed to create workbook in " + absoluteExportFileName +
                               " since a file with that name is already open.";
                ExceptionManager.Instance.LogException(ex);
            }
            catch (Exception ex)
            {
                errorMessage = "Failed to create workbook in " + absoluteExportFileName + ".";
                ExceptionManager.Instance.LogException(ex);
            }
            if (userInterfaceDispatcher != null)
            {
                // The progress display is closed before either message appears. Dispatcher.Invoke
                // is synchronous, so ExportToFile returns only after the dialog has been handled.
                _progressService.Close();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() => PresentErrorMessage(errorMessage)));
                    return;
                }
                userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() => PresentSuccessMessage(absoluteExportFileName)));
            }
        }

        private void PresentErrorMessage(string errorMessage)
        {
            // When no dialog service was supplied, the error is not shown to the user. It has
            // already been logged.
            _dialogService?.ShowMessageBoxError(errorMessage);
        }

        private void PresentSuccessMessage(string absoluteExportFileName)
        {
            if (_dialogService != null)
            {
                // The message includes the full exported path and asks whether to open it, with an
                // Open button and a Cancel button.
                var infoMessage = string.Format(CultureInfo.CurrentCulture, "Evaluation exported to {0}. Would you like to open the file?", absoluteExportFileName);
                var openLabel = "_Open";
                var cancelLabel = "_Cancel";
                var result = _dialogService.ShowMessageBox(infoMessage, new[] { new DialogCommandButtonViewModel(openLabel, DialogResponse.Yes, false, true), new DialogCommandButtonViewModel(cancelLabel, DialogResponse.No, true, false) }, DialogImage.Information);
                // Only a Yes response opens the written workbook. Any other response leaves it
                // unopened.
                if (result == DialogResponse.Yes)
                {
                    Process.Start(absoluteExportFileName);
                }
            }
        }

        /// <summary>
        /// Public disposal always passes true, so the export entries are disposed too.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        // ReSharper disable once InconsistentNaming
        internal void Dispose(bool disposing)
        {
            // Makes repeated calls a no-op, so each entry is disposed at most once.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                // Entries are disposed only when disposing is true, but the disposed flag below is
                // set either way.
                foreach (var exportItem in ExportItems)
                {
                    exportItem?.Dispose();
                }
            }
            _disposed = true;
        }
    }
}
