/*
 * Builds the spreadsheet export dialog for one evaluation: it turns the export model's sections
 * and each supported evaluation item into a selectable EvaluationExportItemViewModel, shows the
 * workspace of the selected item, and runs the workbook export. Item view models report selection,
 * inclusion and error changes back through IEvaluationExportItemViewModelCallback, which keeps one
 * item selected and re-checks whether export is allowed. Export checks for pending result updates
 * and unsaved changes, asks for a target file, and then runs ExportToFile inside a
 * progress-showing command. ExportToFile hands the writing to EvaluationExportService and reports
 * success or failure through the dialog service, on the dispatcher captured when Export began.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public sealed class EvaluationExportViewModel : PropertyChangedNotifier, IDisposable, IEvaluationExportItemViewModelCallback
    {
        /// <summary>
        /// Read once in the constructor; decides whether the audit trail section is offered.
        /// </summary>
        private readonly bool _auditTrailAvailable;
        /// <summary>
        /// Stays false when no solvent correction view model is given, so no solvent correction
        /// section is listed in that case.
        /// </summary>
        private readonly bool _solventCorrectionPerformed;
        private readonly EvaluationExportService _exportService;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;
        private readonly string _evaluationName;
        private readonly EvaluationExportGxPMode _exportGxPMode;
        private readonly IEvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;
        /// <summary>
        /// Backing field of CurrentWorkspaceViewModel: the workspace of the selected item, or null.
        /// </summary>
        private object _selectedViewModel;
        private EvaluationExportItemViewModel _selectedExportItem;
        /// <summary>
        /// Set by Dispose(bool) so that a second call does nothing.
        /// </summary>
        private bool _disposed;

        public EvaluationExportModel ExportModel { get; }

        public EvaluationExportViewModel(
            EvaluationExportModel exportModel,
            ConnectionStringParser connectionStringParser,
            string evaluationName,
            EvaluationExportGxPMode exportGxPMode,
            IEvaluationExportImageCreator evaluationExportImageCreator,
            IEpitopeBinningResultUpdater epitopeBinningResultUpdater,
            ICollection<EvaluationItemViewModel> evaluationItemViewModels,
            EvaluationPropertiesViewModel propertiesViewModel,
            ReportPointTableFactory reportPointTableFactory,
            IEvaluationExportAuditTrailCreator auditTrailCreator,
            SolventCorrectionViewModel solventCorrectionViewModel,
            IEvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker,
            IDialogService dialogService,
            IProgressService progressService)
        {
            _dialogService = dialogService;
            _progressService = progressService;
            _evaluationName = evaluationName;
            _exportGxPMode = exportGxPMode;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
            // CanExport is queried again each time RaiseCanExecuteChanged is called, which Update
            // and the inclusion and error callbacks do.
            ExportCommand = new DelegateCommand(Export, CanExport);
            _auditTrailAvailable = auditTrailCreator.IsAuditTrailAvailable;
            // A null solvent correction view model is allowed here; it is still handed to the
            // export service below.
            if (solventCorrectionViewModel != null)
            {
                _solventCorrectionPerformed = solventCorrectionViewModel.SolventCorrectionPerformed;
            }
            _exportService = new EvaluationExportService(
                evaluationExportImageCreator,
                epitopeBinningResultUpdater,
                evaluationItemViewModels,
                auditTrailCreator,
                propertiesViewModel,
                reportPointTableFactory,
                solventCorrectionViewModel,
                connectionStringParser);

            // ExportModel has to be assigned before the item list is built, because every
            // Create...ExportItem method reads its section model from it.
            ExportModel = exportModel;

            // Items are listed in a fixed order: audit trail if available, properties, report
            // point table, solvent correction if performed, then the evaluation items in the order
            // given. For example, with an audit trail, no solvent correction and one sensorgram,
            // the list is audit trail, properties, report point table, sensorgram, and the audit
            // trail item becomes the selected item.
            ExportItems = new List<EvaluationExportItemViewModel>();
            CreateGenericExportItems();
            CreateEvaluationItemsExportItems(evaluationItemViewModels);

            if (ExportItems.Any())
            {
                SelectedExportItem = ExportItems[0];
            }
            Update();
        }

        /// <summary>
        /// Raises change notification for the item list and lets the export command re-check
        /// CanExport; the constructor calls it once the list is complete.
        /// </summary>
        public void Update()
        {
            RaisePropertyChanged(() => ExportItems);
            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Removes each character that Path.GetInvalidFileNameChars reports, one character at a
        /// time, so the evaluation name can serve as the default file name. For example, "Run 1/2:
        /// A" becomes "Run 12 A". An empty name stays empty.
        /// </summary>
        public static string CleanFileName(string fileName)
        {
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
        }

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
        /// Null entries, and view models of any type other than the five checked, get no export
        /// item. The type checks run in the order shown, so the first matching type wins.
        /// </summary>
        private void CreateEvaluationItemsExportItems(IEnumerable<EvaluationItemViewModel> evaluationItemViewModels)
        {
            foreach (var evaluationItemViewModel in evaluationItemViewModels)
            {
                if (evaluationItemViewModel == null)
                {
                    continue;
                }

                if (evaluationItemViewModel is SensorgramViewModel)
                {
                    CreateSensorgramExportItem(evaluationItemViewModel);
                }
                else if (evaluationItemViewModel is PlotViewModel)
                {
                    CreatePlotExportItem(evaluationItemViewModel);
                }
                else if (evaluationItemViewModel is ConcentrationViewModel)
                {
                    CreateConcentrationExportItem(evaluationItemViewModel);
                }
                else if (evaluationItemViewModel is EpitopeBinningViewModel)
                {
                    CreateEpitopeBinningExportItem(evaluationItemViewModel);
                }
                else if (evaluationItemViewModel is KineticsAffinityViewModel)
                {
                    CreateKineticsAffinityExportItem(evaluationItemViewModel);
                }
            }
        }

        /// <summary>
        /// These five methods work the same way: each looks up the section model for the item's id
        /// in ExportModel and names the new export item after the evaluation item.
        /// </summary>
        private void CreateKineticsAffinityExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var exportModel = ExportModel.GetKineticsAffinityModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(exportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreatePlotExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var exportModel = ExportModel.GetPlotModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(exportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreateConcentrationExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var exportModel = ExportModel.GetConcentrationModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(exportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreateEpitopeBinningExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var exportModel = ExportModel.GetEpitopeBinningModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(exportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        private void CreateSensorgramExportItem(EvaluationItemViewModel evaluationItemViewModel)
        {
            var exportModel = ExportModel.GetSensorgramModel(evaluationItemViewModel.ModelBase.Id);
            ExportItems.Add(new EvaluationExportItemViewModel(exportModel, evaluationItemViewModel.ModelBase.Name, this));
        }

        public DelegateCommand ExportCommand { get; }

        public List<EvaluationExportItemViewModel> ExportItems { get; }

        public object CurrentWorkspaceViewModel
        {
            get { return _selectedViewModel; }
            set
            {
                // Assigning the same object again raises no notification.
                if (_selectedViewModel == value)
                {
                    return;
                }
                _selectedViewModel = value;
                RaisePropertyChanged(() => CurrentWorkspaceViewModel);
            }
        }

        public EvaluationExportItemViewModel SelectedExportItem
        {
            get => _selectedExportItem;
            set
            {
                // The workspace is reset to null before SetWorkspaceForSelectedListItem runs. This
                // makes sure a notification is raised even when the new item shares the old
                // workspace, and it leaves the workspace null when nothing is selected. Setting a
                // non-null value does not clear the selection flags of other items; ItemSelected
                // does that before it calls this setter.
                _selectedExportItem = value;
                CurrentWorkspaceViewModel = null;
                if (_selectedExportItem != null)
                {
                    _selectedExportItem.IsSelected = true;
                }
                else
                {
                    // A null selection clears the flag on every listed item.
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

        void IEvaluationExportItemViewModelCallback.ItemSelected(EvaluationExportItemViewModel item)
        {
            // Every other item's selection flag is cleared before the new selection is stored, so
            // at most one item stays marked as selected along this path.
            DeselectAllOtherExportItemViewModels(item);
            SelectedExportItem = item;
        }

        void IEvaluationExportItemViewModelCallback.ItemIncludedChanged()
        {
            // Inclusion and error changes both change what CanExport returns, so the command is
            // told to query it again.
            ExportCommand.RaiseCanExecuteChanged();
        }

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

        private void Export()
        {
            // Captured on the thread that runs the command, so that ExportToFile can show its
            // result dialogs through it later.
            var userInterfaceDispatcher = Dispatcher.CurrentDispatcher;
            var fileName = CleanFileName(_evaluationName);
            // Export stops when either check returns true. Pending result updates are checked
            // before unsaved changes.
            if (_evaluationUnsavedChangesChecker.HasPendingResultUpdatesCheckAndDisplayMessage())
            {
                return;
            }

            if (_evaluationUnsavedChangesChecker.HasUnsavedChangesThatTheUserWantsToSave())
            {
                return;
            }

            // fileName is passed by ref. It starts as the cleaned evaluation name and afterwards
            // holds the path chosen in the dialog, which the export lambda below uses. A null or
            // false result means nothing is exported.
            var result = _dialogService.ShowSaveToFileDialog(ref fileName, "Excel workbook|*.xlsx", "xlsx", "Export evaluation", null);
            if (result.HasValue && result.Value != false)
            {
                // The export runs inside a ProgressShowingCommand built with the progress service,
                // and only if that command reports that it can execute.
                var exportCommand = new ProgressShowingCommand(new DelegateCommand(() => ExportToFile(fileName, userInterfaceDispatcher)), _progressService, "Exporting evaluation", "");
                if (exportCommand.CanExecute(this))
                {
                    exportCommand.Execute(this);
                }
            }
        }

        private bool CanExport()
        {
            // Export is allowed only when at least one item is included and none of the included
            // items has errors; excluded items with errors are ignored. For example, with
            // properties included and valid and a sensorgram excluded but with errors, export is
            // enabled; including that sensorgram disables it.
            var anyExportItemIsIncluded = ExportItems.Any(ei => ei.IsItemIncluded);
            return anyExportItemIsIncluded && !ExportItems.Any(ei => ei.IsItemIncluded && ei.HasErrors);
        }

        /// <summary>
        /// IOException is reported as an already-open file; any other exception is reported as a
        /// general failure to create the workbook.
        /// </summary>
        public void ExportToFile(string absoluteExportFileName, Dispatcher userInterfaceDispatcher)
        {
            // Stays null on success, which leads to the success message below.
            string errorMessage = null;
            try
            {
                // Exceptions are not rethrown. Each one is logged through ExceptionManager and
                // turned into a message. The IOException handler comes first because the general
                // handler would otherwise catch it as well.
                _exportService.ExportEvaluation(absoluteExportFileName, ExportModel, _progressService, _exportGxPMode, _evaluationUnsavedChangesChecker.Model);
            }
            catch (IOException exception)
            {
                errorMessage = $"Failed to create workbook in {absoluteExportFileName} since a file with that name is already open.";
                ExceptionManager.Instance.LogException(exception);
            }
            catch (Exception exception)
            {
                errorMessage = $"Failed to create workbook in {absoluteExportFileName}.";
                ExceptionManager.Instance.LogException(exception);
            }

            // With no dispatcher, the progress service is not closed and no message is shown.
            // Otherwise progress is closed first, and then the message is shown through Invoke,
            // which runs it on the dispatcher's thread and waits for it to finish.
            if (userInterfaceDispatcher != null)
            {
                _progressService.Close();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => PresentErrorMessage(errorMessage)));
                }
                else
                {
                    userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => PresentSuccessMessage(absoluteExportFileName)));
                }
            }
        }

        private void PresentErrorMessage(string errorMessage)
        {
            // Does nothing when no dialog service was supplied.
            _dialogService?.ShowMessageBoxError(errorMessage);
        }

        private void PresentSuccessMessage(string absoluteExportFileName)
        {
            if (_dialogService != null)
            {
                var message = string.Format(CultureInfo.CurrentCulture, "Evaluation exported to {0}. Would you like to open the file?", absoluteExportFileName);
                var acceptText = "_Open";
                var cancelText = "_Cancel";
                var result = _dialogService.ShowMessageBox(
                    message,
                    new[]
                    {
                        new DialogCommandButtonViewModel(acceptText, DialogResponse.Ok, false, true),
                        new DialogCommandButtonViewModel(cancelText, DialogResponse.Cancel, true, false)
                    },
                    DialogImage.Information);
                // Only the Open button's response, DialogResponse.Ok, opens the written workbook
                // through Process.Start; any other answer leaves the file closed.
                if (result == DialogResponse.Ok)
                {
                    Process.Start(absoluteExportFileName);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        internal void Dispose(bool disposing)
        {
            // When disposing is true, every non-null export item is disposed and the instance is
            // then marked as disposed; later calls return at once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                foreach (var evaluationExportItemViewModel in ExportItems)
                {
                    evaluationExportItemViewModel?.Dispose();
                }
            }

            _disposed = true;
        }
    }
}
