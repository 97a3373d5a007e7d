/*
 * Drives one report export tool, either presentation or PDF, inside the evaluation workspace. Each
 * time the tool becomes active or the evaluation changes, Initialize rebuilds the export data and
 * the settings view model; deactivation commits the settings and drops them. An export runs a
 * sequence of checks and dialogs, then writes the file under a progress command and reports
 * success or failure back through the captured dispatcher. While the progress service shows its
 * window the tool is hidden, and it reappears when progress closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    class ReportToolViewModel : EvaluationToolViewModelBase, IUpdateAfterEvaluationChanged
    {
        private readonly ISecurityHandler _securityHandler;
        private readonly string _evaluationName;
        private readonly ConnectionStringParser _connectionStringParser;
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;

        private EvaluationModel EvaluationModel { get; }

        private ICollection<EvaluationItemListItemViewModel> EvaluationItems { get; }

        private Dispatcher UserInterfaceDispatcher { get; }

        private IDialogService DialogService { get; }

        private IProgressService ProgressService { get; }

        /// <summary>
        /// Replaced on every Initialize; export, commit and the size-limit checks all go through
        /// the current instance.
        /// </summary>
        private ReportDataExportModel _reportDataExportModel;

        private SolventCorrectionViewModel SolventCorrectionViewModel { get; set; }

        private EvaluationPropertiesViewModel PropertiesViewModel { get; set; }
        private ReportType ReportType { get; }

        public string ExportButtonText => ReportType.ExportButtonText;

        private bool _isReportToolVisible = true;
        public bool IsReportToolVisible
        {
            get { return _isReportToolVisible; }
            set
            {
                // Skips the notification when the value is unchanged.
                if (Equals(value, _isReportToolVisible))
                    return;
                _isReportToolVisible = value;
                RaisePropertyChanged(() => IsReportToolVisible);
            }
        }

        private ReportToolSettingsViewModel _settings;

        public ReportToolSettingsViewModel Settings
        {
            get { return _settings; }
            private set 
            { 
                _settings = value;
                RaisePropertyChanged(() => Settings);
            }
        }

        public DelegateCommand ExportCommand => new DelegateCommand(ExportToFile);

        public DelegateCommand ApplyAndCloseCommand => new DelegateCommand(ApplyAndCloseCommandHandler);

        public ReportToolViewModel(ReportType reportType, EvaluationModel evaluationModel, ICollection<EvaluationItemListItemViewModel> evaluationItems,
            Dispatcher userInterfaceDispatcher, string evaluationName, ConnectionStringParser connectionStringParser, EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker,
            IDialogService dialogService, IProgressService progressService, ISecurityHandler securityHandler)
            : base(reportType.ItemName, reportType.EvalItemType, evaluationModel.GxPFeature)
        {
            ReportType = reportType;
            EvaluationModel = evaluationModel;
            EvaluationItems = evaluationItems;
            UserInterfaceDispatcher = userInterfaceDispatcher;
            _evaluationName = evaluationName;
            _connectionStringParser = connectionStringParser;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
            DialogService = dialogService;
            ProgressService = progressService;
            // Both subscriptions are removed in Dispose(bool); until then the progress service
            // holds a reference to this instance and keeps calling it.
            ProgressService.ShowRequested += ProgressService_ShowRequested;
            ProgressService.CloseRequested += ProgressService_CloseRequested;
            _securityHandler = securityHandler;
        }

        private void ProgressService_ShowRequested(object sender, ProgressShowEventArgs e)
        {
            SetIsReportToolVisibleUsingDispatcher(false);
        }

        private void ProgressService_CloseRequested(object sender, EventArgs e)
        {
            SetIsReportToolVisibleUsingDispatcher(true);
        }

        /// <summary>
        /// The handlers run on whatever thread the progress service raises from. On the UI thread
        /// the property is set directly; otherwise the change is marshalled with a synchronous
        /// Invoke so bindings update on the dispatcher thread.
        /// </summary>
        private void SetIsReportToolVisibleUsingDispatcher(bool isVisible)
        {
            if (UserInterfaceDispatcher.CheckAccess())
            {
                IsReportToolVisible = isVisible;
            }
            else
            {
                UserInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    IsReportToolVisible = isVisible;
                }));
            }
        }

        public void UpdateAfterEvaluationChanged()
        {
            Initialize();
        }

        public void Initialize()
        {
            // Disposes the solvent correction and properties view models from any previous run
            // first, since Initialize is called again after each evaluation change and activation.
            DisposeViewModels();

            // Only created when the evaluation has solvent corrections; otherwise it is null,
            // which the null-conditional calls in DisposeViewModels tolerate.
            SolventCorrectionViewModel = EvaluationModel.SolventCorrectionModel.HaveSolventCorrections
                ? SolventCorrectionViewModel.CreateForExport(EvaluationModel.SolventCorrectionModel, EvaluationModel.CurveFilterManager, EvaluationModel.ReportPointDefinitionsEditorModel,
                    DialogService, ProgressService)
                : null;
            var model = new EvaluationPropertiesModel(EvaluationModel.EvaluationPropertiesDataProvider,
                EvaluationModel.ChipEditsProvider, EvaluationModel.IsGxPPublishedProcedure);
            PropertiesViewModel = new EvaluationPropertiesViewModel(model, null, EvaluationModel.SolventCorrectionModel.SolventCorrectionPerformed, _securityHandler, null, EvaluationModel.GxPFeature);

            // Gathers report data from every evaluation item using the properties view model built
            // just above, so that view model has to exist first.
            ReportEvaluation reportEvaluation = new ReportDataExportService(EvaluationItems
                .Select(e => e.EvaluationItemViewModel).ToList(), _connectionStringParser, PropertiesViewModel, EvaluationModel.CreateExportReportPointTableFactory(), UserInterfaceDispatcher)
                .CreateReportData(EvaluationModel.EvaluationPropertiesDataProvider.EvaluationMetadata.Name, EvaluationModel.IsGxPPublishedProcedure, ProgressService, EvaluationModel.AuditTrailProvider);

            var reportToolDataModel = EvaluationModel.GetReportToolDataModel(ReportType.Type);

            // GxP handling is switched on only when GxP mode and a GxP published procedure are
            // both in effect.
            _reportDataExportModel = new ReportDataExportModel(_securityHandler.CurrentUser.FullName, reportToolDataModel,
                EvaluationModel.IsGxPMode && EvaluationModel.IsGxPPublishedProcedure, ReportType.Type, reportEvaluation, new DefaultDocumentExporterFactory());

            // Locking applies to PDF reports only: for PowerPoint both flags become false even
            // when IsLockable and IsLocked are true.
            Settings = new ReportToolSettingsViewModel(_reportDataExportModel.Settings, IsLockable && ReportType.Type == ReportToolReportType.PortableDocumentFormat, IsLocked && ReportType.Type == ReportToolReportType.PortableDocumentFormat);
        }

        /// <summary>
        /// Activation rebuilds everything on the UI dispatcher. Deactivation commits first, because
        /// CommitChanges does nothing once Settings is null. It then clears Settings and disposes
        /// the child view models.
        /// </summary>
        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();
            if (IsActive)
            {
                UserInterfaceDispatcher.Invoke(Initialize);
                return;
            }
            CommitChanges();
            Settings = null;
            DisposeViewModels();
        }

        public string SetCurrentHelpContext()
        {
            return ReportType.HelpContext;
        }

        /// <summary>
        /// The tool never reports pending changes; its settings are committed instead of being
        /// tracked as unsaved.
        /// </summary>
        public override bool HasChanges => false;

        /// <summary>
        /// Reading this commits the export settings as a side effect, then always answers false.
        /// </summary>
        public override bool HasChangesAfterTryingToCommitChanges
        {
            get
            {
                CommitChanges();
                return false;
            }
        }

        /// <summary>
        /// Order: the unsaved-change checks, then the two size warnings, each of which cancels
        /// unless the user picks Export, then the save dialog. Only a confirmed save dialog starts
        /// the export.
        /// </summary>
        private void ExportToFile()
        {
            if (HasUnsavedChanges())
                return;

            if (_reportDataExportModel.IsLargeDataLimitExceeded())
            {
                if (DialogService.ShowMessageBox(
                        "Large amount of data selected for export. The presentation creation can take several minutes or fail depending on available computer memory.",
                        new[] { new DialogCommandButtonViewModel("Export", DialogResponse.Yes, false, true),
                        new DialogCommandButtonViewModel("Cancel", DialogResponse.No, true, false) },
                        DialogImage.Warning) != DialogResponse.Yes) return;
            }

            if (_reportDataExportModel.Is250SeriesLimitExceeded())
            {
                if (DialogService.ShowMessageBox(
                        "Some\u00A0presentation\u00A0applications\u00A0support\u00A0maximum\u00A0250\u00A0curves\u00A0per\u00A0chart.",
                        new[] { new DialogCommandButtonViewModel("Export", DialogResponse.Yes, false, true),
                        new DialogCommandButtonViewModel("Cancel", DialogResponse.No, true, false) },
                        DialogImage.Warning) != DialogResponse.Yes) return;
            }

            var cleaner = new Models.ReportTool.FileNameCleaner();
            // The evaluation name, reduced to legal file name characters, is the suggested name.
            // It is passed by ref and afterwards holds the path the user chose, which becomes the
            // export path.
            var sanitizeFileName = cleaner.NameWithLegalCharactersOnly(_evaluationName);
            var saveDialogResult =
                DialogService.ShowSaveToFileDialog(ref sanitizeFileName, ReportType.FileFilter, ReportType.FileExtension,
                    title: "Export evaluation");
            // Captured on the calling thread so the export, running under the progress command,
            // can send its result dialogs back to it.
            var dispatcher = Dispatcher.CurrentDispatcher;
            // A null or false dialog result means the user cancelled, and nothing is exported.
            if (saveDialogResult != null && saveDialogResult.Value == true)
            {
                var command = new ProgressShowingCommand(new DelegateCommand(() => ExportToFile(sanitizeFileName, dispatcher)),
                    ProgressService, "Exporting evaluation", "");

                command.Execute(this);
            }
        }

        /// <summary>
        /// Returns true, after the checker has already shown its message, when result updates are
        /// pending or the evaluation has unsaved changes. For a GxP published procedure the export
        /// settings are committed between the two checks.
        /// </summary>
        private bool HasUnsavedChanges()
        {
            if (_evaluationUnsavedChangesChecker.HasPendingResultUpdatesCheckAndDisplayMessage())
                return true;
            if (EvaluationModel.IsGxPPublishedProcedure)
            {
                CommitChanges();
            }
            if (_evaluationUnsavedChangesChecker.HasUnsavedChangesCheckAndDisplayMessage())
                return true;
            return false;
        }

        /// <summary>
        /// Commits only while settings exist, that is between Initialize and deactivation; at other
        /// times it does nothing.
        /// </summary>
        private void CommitChanges()
        {
            if (Settings != null)
            {
                _reportDataExportModel.CommitExportSettings();
            }
        }

        /// <summary>
        /// Writes the report with an image creator tied to the current settings and the given
        /// dispatcher. It then closes progress and, on that dispatcher, either offers to open the
        /// file or shows the error.
        /// </summary>
        public void ExportToFile(string absoluteExportFileName, Dispatcher userInterfaceDispatcher)
        {
            var result = ExportToFileWithExceptionHandling(absoluteExportFileName,
                new ReportToolImageCreator(Settings, userInterfaceDispatcher));

            if (userInterfaceDispatcher == null)
                return;
            ProgressService.Close();
            if (result.Result)
            {
                userInterfaceDispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() => QueryUserAndOpenFile(absoluteExportFileName)));
            }
            else
            {
                userInterfaceDispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() => PresentErrorMessage(result)));
            }
        }

        private EvaluationExportResult ExportToFileWithExceptionHandling(string absoluteExportFileName,
            IReportToolImageCreator imageCreator)
        {
            try
            {
                // FileMode.Create overwrites an existing file. IOException and access denied are
                // turned into an error result; other exceptions propagate.
                using (var stream = new FileStream(absoluteExportFileName, FileMode.Create))
                {
                    _reportDataExportModel.ExportReportTo(stream, imageCreator);
                }

                return new EvaluationExportResult();
            }
            catch (IOException e)
            {
                return IoExceptionToExportResult(absoluteExportFileName, e);
            }
            catch (UnauthorizedAccessException e)
            {
                return new EvaluationExportResult
                {
                    Result = false,
                    ErrorDescription = "Failed to create file since access to the selected location is denied.",
                    ErrorDescriptionDetailed = Environment.NewLine + absoluteExportFileName + Environment.NewLine + "Message: " + e.Message
                };
            }
        }

        /// <summary>
        /// Every IOException gets the same short text about the file already being open. The
        /// detailed text adds a blank line, the path, another blank line and the exception message.
        /// </summary>
        private static EvaluationExportResult IoExceptionToExportResult(string absoluteExportFileName, IOException ioException)
        {
            var result = new EvaluationExportResult()
            {
                Result = false,
                ErrorDescription = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to create file since a file with the selected name is already open.")
            };
            var description = new StringBuilder();
            description.AppendLine();
            description.AppendLine("An exception was raised when attempts where made to create a file: ");
            description.AppendLine(absoluteExportFileName);
            description.AppendLine();
            description.AppendLine("Message: " + ioException.Message);
            result.ErrorDescriptionDetailed = description.ToString();
            return result;
        }

        /// <summary>
        /// The short description and the detail go on separate lines of a single error box.
        /// </summary>
        private void PresentErrorMessage(EvaluationExportResult result)
        {
            var sb = new StringBuilder();
            sb.AppendLine(result.ErrorDescription);
            sb.AppendLine(result.ErrorDescriptionDetailed);
            DialogService.ShowMessageBoxError(sb.ToString());
        }

        /// <summary>
        /// Only an explicit Open answer passes the path to Process.Start; any other answer leaves
        /// the file unopened.
        /// </summary>
        private void QueryUserAndOpenFile(string absoluteExportFileName)
        {
            string question = string.Format(
                CultureInfo.CurrentCulture,
                "Evaluation exported to {0}. Would you like to open the file?" ,
                absoluteExportFileName);
            var dialogResult = DialogService.ShowMessageBox(question,
                new[] { new DialogCommandButtonViewModel("_Open", DialogResponse.OK, false, true),
                new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, false) }, DialogImage.Warning);
            if (dialogResult == DialogResponse.OK)
            {
                Process.Start(absoluteExportFileName);
            }
        }

        private void ApplyAndCloseCommandHandler()
        {
            OnCloseRequested();
        }

        /// <summary>
        /// Null view models, such as an absent solvent correction view model, are skipped.
        /// </summary>
        private void DisposeViewModels()
        {
            ((ValidatingViewModel)SolventCorrectionViewModel)?.Dispose();
            ((ValidatingViewModel)PropertiesViewModel)?.Dispose();
        }

        private bool _disposed;

        /// <summary>
        /// Runs once; a second call returns at the guard. Only an explicit dispose unsubscribes
        /// from the progress events and disposes the child view models; the base class is disposed
        /// in both cases.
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
    }

    /// <summary>
    /// Describes one export target; with the private constructor, PowerPoint and PDF are the only
    /// instances created.
    /// </summary>
    public class ReportType
    {
        private ReportType(ReportToolReportType type, EvaluationItemType evalItemType, string itemName, string exportButtonText, string helpContext, string fileFilter, string fileExtension)
        {
            EvalItemType = evalItemType;
            ItemName = itemName;
            Type = type;
            ExportButtonText = exportButtonText;
            HelpContext = helpContext;
            FileFilter = fileFilter;
            FileExtension = fileExtension;
        }

        public ReportToolReportType Type { get; }
        public EvaluationItemType EvalItemType { get; }
        public string ItemName { get; }
        public string ExportButtonText { get; }
        public string HelpContext { get; }
        public string FileFilter { get; }
        public string FileExtension { get; }

        public static ReportType PowerPoint =
            new ReportType(ReportToolReportType.PowerPoint,
                EvaluationItemType.ReportTool,
                "Export to presentation",
                "Export to presentation",
                "GUID-400EF2CF-1C5D-4B52-AA76-E9AF541EF3E4.html",
                "PowerPoint presentation|*.pptx",
                "pptx");

        public static ReportType PDF =
            new ReportType(ReportToolReportType.PortableDocumentFormat,
                EvaluationItemType.ReportToolPdf,
                "Export to PDF",
                "Export to PDF",
                "GUID-65D923D5-6EBE-4164-9871-CC6DA21CC458.html",
                "Portable document format|*.pdf",
                "pdf");
    }
}
