/*
 * Drives one report export tool for the open evaluation. Each time it becomes active, it rebuilds
 * the report data, an export model and the settings view model from the EvaluationModel; on
 * deactivation it commits the settings and releases them. The export command checks for pending
 * updates and unsaved changes, warns about large presentation exports, asks for a target file and
 * then writes the report behind a progress display. While that progress display is shown, the
 * tool's own view is hidden. The outcome comes back on the dispatcher as a question about opening
 * the file or as an error message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export;
using Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    /// <summary>
    /// Export state is rebuilt on each activation rather than kept, so Settings and the export
    /// model exist only between Initialize and deactivation.
    /// </summary>
    internal class ReportToolViewModel : EvaluationToolViewModelBase, IUpdateAfterEvaluationChanged
    {
        /// <summary>
        /// Starts true; the progress service handlers hide the tool's view and show it again.
        /// </summary>
        private bool _isReportToolVisible = true;
        public ReportToolViewModel(ReportType reportType, EvaluationModel evaluationModel,
            ICollection<EvaluationItemListItemViewModel> evaluationItems, Dispatcher userInterfaceDispatcher,
            string evaluationName, ConnectionStringParser connectionStringParser,
            EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesCheckerViewModel, IDialogService dialogService,
            IProgressService progressService, INavigator navigator, SessionUser user)
            : base(reportType.ItemName, reportType.EvalItemType, evaluationModel.GxPFeature)
        {
            ReportType = reportType;
            EvaluationModel = evaluationModel;
            EvaluationItems = evaluationItems;
            UserInterfaceDispatcher = userInterfaceDispatcher;
            _evaluationName = evaluationName;
            _connectionStringParser = connectionStringParser;
            _evaluationUnsavedChangesCheckerViewModel = evaluationUnsavedChangesCheckerViewModel;
            DialogService = dialogService;
            ProgressService = progressService;
            _navigator = navigator;
            // Both handlers stay subscribed for the object's lifetime and Dispose removes them;
            // while subscribed, the progress service keeps this view model reachable.
            ProgressService.ShowRequested += ProgressService_ShowRequested;
            ProgressService.CloseRequested += ProgressService_CloseRequested;
            _user = user;
        }

        private EvaluationModel EvaluationModel { get; }
        private ICollection<EvaluationItemListItemViewModel> EvaluationItems { get; }
        private Dispatcher UserInterfaceDispatcher { get; }
        private IDialogService DialogService { get; }
        private IProgressService ProgressService { get; }

        private SolventCorrectionViewModel SolventCorrectionViewModel { get; set; }
        private EvaluationPropertiesViewModel PropertiesViewModel { get; set; }

        private ReportType ReportType { get; }
        public string ExportButtonText => ReportType.ExportButtonText;

        /// <summary>
        /// The equality guard raises PropertyChanged only on a real change, so repeated show or
        /// close notifications cause no redundant updates.
        /// </summary>
        public bool IsReportToolVisible
        {
            get => _isReportToolVisible;
            set
            {
                if (Equals(value, _isReportToolVisible))
                {
                    return;
                }

                _isReportToolVisible = value;
                RaisePropertyChanged(() => IsReportToolVisible);
            }
        }

        public ReportToolSettingsViewModel Settings
        {
            get => _settings;
            // Raises change notification on every assignment, including the null set on
            // deactivation.
            private set
            {
                _settings = value;
                RaisePropertyChanged(() => Settings);
            }
        }

        /// <summary>
        /// Each read builds a new command instance wrapping the handler.
        /// </summary>
        public DelegateCommand ExportCommand => new DelegateCommand(ExportToFile);
        public DelegateCommand ApplyAndCloseCommand => new DelegateCommand(ApplyAndCloseCommandHandler);

        private void ProgressService_ShowRequested(object sender, ProgressShowEventArgs e) => SetIsReportToolVisibleUsingDispatcher(false);

        private void ProgressService_CloseRequested(object sender, EventArgs e) => SetIsReportToolVisibleUsingDispatcher(true);

        /// <summary>
        /// Progress events may arrive on any thread. The property is set directly on the UI thread
        /// and otherwise through a synchronous Invoke, which blocks the raising thread until the UI
        /// has applied the value.
        /// </summary>
        private void SetIsReportToolVisibleUsingDispatcher(bool isVisible)
        {
            if (UserInterfaceDispatcher.CheckAccess())
            {
                IsReportToolVisible = isVisible;
                return;
            }

            UserInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => IsReportToolVisible = isVisible));
        }

        /// <summary>
        /// Re-runs the full rebuild so that the report data reflects the changed evaluation.
        /// </summary>
        public void UpdateAfterEvaluationChanged() => Initialize();

        public void Initialize()
        {
            // Releases the view models of a previous run first, so repeated calls from activation
            // or from evaluation changes do not leave them undisposed.
            DisposeViewModels();
            // The solvent correction view model is built only when the evaluation has solvent
            // corrections; otherwise the slot is null, which DisposeViewModels tolerates.
            SolventCorrectionViewModel = EvaluationModel.SolventCorrectionModel.HaveSolventCorrections
                ? SolventCorrectionViewModel.CreateForExport(EvaluationModel.SolventCorrectionModel,
                    EvaluationModel.CurveFilterManager, EvaluationModel.ReportPointDefinitionsEditorModel,
                    DialogService, ProgressService)
                : null;

            var model =
                new RunPropertiesEditor.Models.EvaluationPropertiesModel(EvaluationModel.EvaluationPropertiesDataProvider,
                    EvaluationModel.ChipEditsProvider, EvaluationModel.IsGxPPublishedProcedure);
            // The view model only display results. It must not be possible to modify anything, therefore dialog service null and no callback.
            PropertiesViewModel = new EvaluationPropertiesViewModel(model, null,
                EvaluationModel.SolventCorrectionModel.SolventCorrectionPerformed,
                null, null, EvaluationModel.GxPFeature); // no security handler here

            // The export service receives the wrapped item view models as a fresh list, taken as
            // they are at this call.
            var reportDataExportService = new ReportDataExportService(EvaluationItems.Select(e => e.EvaluationItemViewModel).ToList(),
                _connectionStringParser, PropertiesViewModel,
                EvaluationModel.CreateExportReportPointTableFactory(), UserInterfaceDispatcher);
            var unsavedChangesWithDraft = _evaluationUnsavedChangesCheckerViewModel.Model.HasDraftVersion;
            var unsaved = _evaluationUnsavedChangesCheckerViewModel.Model.HasUnsavedChangesIgnoreReportExportSettings;
            var evaluationName = EvaluationModel.EvaluationPropertiesDataProvider.EvaluationMetadata.Name;
            // This name comes from the evaluation metadata, not from the constructor's name.
            // Unsaved changes win over a draft: with both set, 'Run 1' becomes 'Run 1 (unsaved
            // changes)'; with only a draft it becomes 'Run 1 (draft)'; otherwise it stays
            // unchanged.
            evaluationName += unsaved
                ? " (unsaved changes)"
                : unsavedChangesWithDraft ? " (draft)" : string.Empty;
            var reportData = reportDataExportService.CreateReportData(evaluationName, EvaluationModel.IsGxPPublishedProcedure, // this version takes no draft/unsaved flags; the name carries them
                ProgressService, (EvaluationManagement.AuditTrail.IAuditTrailProvider)EvaluationModel.AuditTrailProvider);

            var reportToolDataModel = EvaluationModel.GetReportToolDataModel(ReportType.Type);
            // The lock flag is true only in GxP mode for a published procedure, and each rebuild
            // creates a new exporter factory.
            _reportDataExportModel = new ReportDataExportModel(_user.DisplayName, reportToolDataModel, EvaluationModel.IsGxPMode && EvaluationModel.IsGxPPublishedProcedure, ReportType.Type, reportData,
                new DefaultDocumentExporterFactory());

            // Lock options apply only to the PDF report type; for every other type both flags are
            // false, whatever IsLockable and IsLocked say.
            Settings = new ReportToolSettingsViewModel(_reportDataExportModel.Settings, IsLockable && ReportType.Type == ReportToolReportType.PortableDocumentFormat,
                IsLocked && ReportType.Type == ReportToolReportType.PortableDocumentFormat);
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            // Activation rebuilds synchronously on the UI dispatcher.
            if (IsActive)
            {
                UserInterfaceDispatcher.Invoke(Initialize);
            }
            else
            {
                // The order matters: CommitChanges does nothing once Settings is null, so
                // committing first keeps the user's settings before they are cleared and released.
                CommitChanges();
                Settings = null;
                DisposeViewModels();
            }
        }

        public HelpPages SetCurrentHelpContext() => ReportType.HelpContext;

        /// <summary>
        /// Settings edits never count as pending changes. Reading
        /// HasChangesAfterTryingToCommitChanges commits them as a side effect and still reports
        /// false.
        /// </summary>
        public override bool HasChanges => false;
        public override bool HasChangesAfterTryingToCommitChanges
        {
            get
            {
                CommitChanges();
                return false;
            }
        }

        /// <summary>
        /// The export stops on pending result updates or unsaved changes, or if the user declines a
        /// large-data warning; otherwise it asks for the file and runs the export behind the
        /// progress display.
        /// </summary>
        private void ExportToFile()
        {
            if (HasUnsavedChanges())
            {
                return;
            }

            if (IsExportCancelledBecauseOfLargeData())
            {
                return;
            }

            // The suggested file name is the evaluation name given at construction, cleaned by the
            // spreadsheet export helper.
            var documentName = SpreadsheetExportPresentation.ViewModels.EvaluationExportViewModel.CleanFileName(_evaluationName);
            var absoluteExportFileName = DialogService.ShowSaveToFileDialog(ref documentName, ReportType.FileFilter, ReportType.FileExtension, "Export evaluation", null);
            // Captured on the calling thread so the export can bring the open-file question or the
            // error message back to it.
            var dispatcher = Dispatcher.CurrentDispatcher;
            // The dialog result is a nullable flag, and export goes ahead only when it is true;
            // documentName, passed by reference, is the path the export then writes to.
            if (absoluteExportFileName != null && absoluteExportFileName != false )
            {
                // The export runs through ProgressShowingCommand with the progress service, whose
                // show and close requests also toggle IsReportToolVisible through the handlers
                // above.
                var progressShowingCommand = new ProgressShowingCommand(new DelegateCommand(() => ExportToFile(documentName, dispatcher)), ProgressService, "Exporting evaluation", "");
                progressShowingCommand.Execute(this);
            }
        }

        /// <summary>
        /// Only the PowerPoint report type is checked. Two warnings may appear in turn, first large
        /// data and then the 250-curve chart limit, and any answer other than Export on either one
        /// cancels the export.
        /// </summary>
        private bool IsExportCancelledBecauseOfLargeData()
        {
            if (ReportType.Type == ReportToolReportType.PowerPoint) // the presentation report
            {
                if (_reportDataExportModel.IsLargeDataLimitExceeded())
                {
                    const string messageBoxContent = "Large amount of data selected for export. The presentation creation can take several minutes or fail depending on available computer memory.";
                    if (DialogService.ShowMessageBox(messageBoxContent, new[]
                    {
                        new DialogCommandButtonViewModel("Export",DialogResponse.OK, isDefault: true),
                        new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, isCancel: true)
                    }, DialogImage.Warning) != DialogResponse.OK)
                    {
                        return true;
                    }
                }

                if (_reportDataExportModel.Is250SeriesLimitExceeded())
                {
                    string messageBoxContent = $"Some presentation applications support maximum 250 curves per chart. Such charts will be exported as non-editable images.";
                    if (DialogService.ShowMessageBox(messageBoxContent, new[]
                    {
                        new DialogCommandButtonViewModel("Export",DialogResponse.OK, isDefault: true),
                        new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, isCancel: true)
                    }, DialogImage.Warning) != DialogResponse.OK)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The checks run in order and the first one that stops the export wins. Pending result
        /// updates are checked first, with their message. For a GxP published procedure the export
        /// settings are then committed. Last comes the save question for unsaved changes.
        /// </summary>
        private bool HasUnsavedChanges()
        {
            if (_evaluationUnsavedChangesCheckerViewModel.HasPendingResultUpdatesCheckAndDisplayMessage())
            {
                return true;
            }
            
            if (EvaluationModel.IsGxPPublishedProcedure)
            {
                CommitChanges();
            }
            
            if (_evaluationUnsavedChangesCheckerViewModel.HasUnsavedChangesThatTheUserWantsToSave())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Settings is non-null only between Initialize and deactivation, which is also when the
        /// export model exists to commit to.
        /// </summary>
        private void CommitChanges()
        {
            if (Settings != null) 
                _reportDataExportModel.CommitExportSettings();
        }

        /// <summary>
        /// Runs inside the progress command; the image creator gets the current settings and the
        /// given dispatcher.
        /// </summary>
        public void ExportToFile(string absoluteExportFileName, Dispatcher userInterfaceDispatcher)
        {
            var result = ExportToFileWithExceptionHandling(absoluteExportFileName, new ReportToolImageCreator(Settings, userInterfaceDispatcher));
            // Without a dispatcher, the outcome is not reported and progress is not closed here.
            if (userInterfaceDispatcher == null)
            {
                return;
            }

            // Progress is closed before any follow-up dialog is shown.
            ProgressService.Close();

            if (result.Result)
            {
                userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => QueryUserAndOpenFile(absoluteExportFileName)));
            }
            else
            {
                userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => PresentErrorMessage(result)));
            }
        }

        private EvaluationExportResult ExportToFileWithExceptionHandling(string absoluteExportFileName, IReportToolImageCreator imageCreator)
        {
            try
            {
                // FileMode.Create replaces an existing file of that name, and the using block
                // closes the stream before success is returned.
                using (var fileStream = new FileStream(absoluteExportFileName, FileMode.Create))
                {
                    _reportDataExportModel.ExportReportTo(fileStream, imageCreator);
                }

                return new EvaluationExportResult();
            }
            catch (IOException ioException)
            {
                return IoExceptionToExportResult(absoluteExportFileName, ioException);
            }
            catch (UnauthorizedAccessException accessException)
            {
                return new EvaluationExportResult
                {
                    Result = false,
                    ErrorDescription = "Failed to create file since access to the selected location is denied.",
                    ErrorDescriptionDetailed = Environment.NewLine + absoluteExportFileName + Environment.NewLine + "Message: " + accessException.Message
                };
            }
        }

        /// <summary>
        /// Every IOException is reported with the already-open text, while the detail lists the
        /// path and the exception's own message.
        /// </summary>
        private static EvaluationExportResult IoExceptionToExportResult(string absoluteExportFileName, IOException ioException)
        {
            var result = new EvaluationExportResult
            {
                Result = false,
                ErrorDescription = string.Format(CultureInfo.CurrentCulture, "Failed to create file since a file with the selected name is already open.")
            };

            var detailedDescription = new StringBuilder();
            detailedDescription.AppendLine();
            detailedDescription.AppendLine("An exception was raised when attempts where made to create a file: ");
            detailedDescription.AppendLine(absoluteExportFileName);
            detailedDescription.AppendLine();
            detailedDescription.AppendLine("Message: " + ioException.Message);
            result.ErrorDescriptionDetailed = detailedDescription.ToString();
            return result;
        }
        
        /// <summary>
        /// Joins the short and detailed descriptions, each on its own line, into one error box.
        /// </summary>
        private void PresentErrorMessage(EvaluationExportResult result)
        {
            var errorText = new StringBuilder();
            errorText.AppendLine(result.ErrorDescription);
            errorText.AppendLine(result.ErrorDescriptionDetailed);
            DialogService.ShowMessageBoxError(errorText.ToString());
        }

        /// <summary>
        /// The file is opened with Process.Start only when the user picks _Open, which maps to the
        /// Export response; any other answer just closes the question.
        /// </summary>
        private void QueryUserAndOpenFile(string absoluteExportFileName)
        {
            var message = string.Format(CultureInfo.CurrentCulture, "Evaluation exported to {0}. Would you like to open the file?", absoluteExportFileName);
            if (DialogService.ShowMessageBox(message, new[]
            {
                new DialogCommandButtonViewModel("_Open", DialogResponse.Export, isDefault: true),
                new DialogCommandButtonViewModel("_Cancel", DialogResponse.Yes, isCancel: true)
            }, DialogImage.Warning) == DialogResponse.Export)
            {
                Process.Start(absoluteExportFileName);
            }
        }

        private void ApplyAndCloseCommandHandler()
        {
            OnCloseRequested();
        }

        /// <summary>
        /// The null-conditional calls let this run before the first Initialize, when neither view
        /// model exists yet.
        /// </summary>
        private void DisposeViewModels()
        {
            SolventCorrectionViewModel?.Dispose();
            PropertiesViewModel?.Dispose();
        }

        #region IDisposable Support
        private readonly SessionUser _user;
        private readonly string _evaluationName;
        private readonly ConnectionStringParser _connectionStringParser;
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesCheckerViewModel;
        private readonly INavigator _navigator;
        /// <summary>
        /// Created by Initialize and null until the first activation.
        /// </summary>
        private ReportDataExportModel _reportDataExportModel;
        private bool _disposed;
        private ReportToolSettingsViewModel _settings;

        /// <summary>
        /// The _disposed flag turns later calls into no-ops, so the handlers are removed, the view
        /// models released and the base disposed only on the first call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ProgressService.ShowRequested -= ProgressService_ShowRequested;
                ProgressService.CloseRequested -= ProgressService_CloseRequested;
                DisposeViewModels();
            }

            _disposed = true;

            base.Dispose(disposing);
        }
        #endregion
    }
}
