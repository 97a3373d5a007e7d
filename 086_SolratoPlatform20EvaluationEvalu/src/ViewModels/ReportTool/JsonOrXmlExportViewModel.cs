/*
 * Exports the current evaluation to a JSON or XML file. Initialize must run first: it rebuilds the
 * solvent correction and properties view models and creates the ReportDataExportService from the
 * evaluation items. RequestExternalExportFileLocation refuses while results are pending or changes
 * are unsaved, and otherwise asks for a path using a cleaned evaluation name.
 * ExportToJsonOrXmlFile then fetches the serialized evaluation from the service, writes it to
 * disk, closes the progress display, and reports failure or success on the dispatcher it is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;

using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.Services;

using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;

using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    internal class JsonOrXmlExportViewModel
    {
        private readonly ISecurityHandler _securityHandler;
        private readonly string _evaluationName;
        private readonly ConnectionStringParser _connectionStringParser;
        /// <summary>
        /// This stays null until Initialize runs, so GetEvaluationForExternalExportAsXmlOrJson
        /// depends on Initialize having been called.
        /// </summary>
        private IReportDataExportService _reportDataExportService;

        private EvaluationModel EvaluationModel { get; }
        private ICollection<EvaluationItemListItemViewModel> EvaluationItems { get; }
        private Dispatcher UserInterfaceDispatcher { get; }
        private IDialogService DialogService { get; }
        private IProgressService ProgressService { get; }

        /// <summary>
        /// This and PropertiesViewModel are replaced on each Initialize call and disposed by
        /// DisposeViewModels.
        /// </summary>
        private SolventCorrectionViewModel SolventCorrectionViewModel { get; set; }
        private EvaluationPropertiesViewModel PropertiesViewModel { get; set; }

        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;

        public JsonOrXmlExportViewModel(
                EvaluationModel evaluationModel,
                ICollection<EvaluationItemListItemViewModel> evaluationItems,
                Dispatcher userInterfaceDispatcher,
                string evaluationName,
                ConnectionStringParser connectionStringParser,
                EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker,
                IDialogService dialogService,
                IProgressService progressService,
                ISecurityHandler securityHandler) {
            EvaluationModel = evaluationModel;
            EvaluationItems = evaluationItems;
            UserInterfaceDispatcher = userInterfaceDispatcher;
            _evaluationName = evaluationName;
            _connectionStringParser = connectionStringParser;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
            DialogService = dialogService;
            ProgressService = progressService;
            _securityHandler = securityHandler;
        }

        public void Initialize()
        {
            // The view models from an earlier Initialize are disposed before new ones replace
            // them, so calling it repeatedly does not leave old instances undisposed.
            DisposeViewModels();

            // This is null when the model has no solvent corrections, which is why
            // DisposeViewModels uses a null-conditional call.
            SolventCorrectionViewModel = EvaluationModel.SolventCorrectionModel.HaveSolventCorrections 
                ? SolventCorrectionViewModel.CreateForExport(EvaluationModel.SolventCorrectionModel, EvaluationModel.CurveFilterManager, EvaluationModel.ReportPointDefinitionsEditorModel, DialogService, ProgressService)
                : null;

            var propertiesModel = new RunPropertiesEditor.Models.EvaluationPropertiesModel(EvaluationModel.EvaluationPropertiesDataProvider, EvaluationModel.ChipEditsProvider, EvaluationModel.IsGxPPublishedProcedure);
            PropertiesViewModel = new EvaluationPropertiesViewModel(propertiesModel, null, EvaluationModel.SolventCorrectionModel.SolventCorrectionPerformed, _securityHandler, null, EvaluationModel.GxPFeature);

            // The service receives the inner item view models, not the list-item wrappers.
            var evaluationItemViewModels = 
                EvaluationItems.Select(e => e.EvaluationItemViewModel).ToList();

            // Only this service instance is used by GetEvaluationForExternalExportAsXmlOrJson, so
            // the export reflects the items and properties as they were when Initialize ran.
            _reportDataExportService =
                new ReportDataExportService(
                    evaluationItemViewModels,
                    _connectionStringParser,
                    PropertiesViewModel,
                    EvaluationModel.CreateExportReportPointTableFactory(),
                    UserInterfaceDispatcher);
        }

        public ExternalExportFileLocation RequestExternalExportFileLocation()
        {
            // Unsaved changes and a cancelled dialog both give null, so the caller cannot tell the
            // two apart.
            if (HasUnsavedChanges())
            {
                return null;
            }

            // The evaluation name, reduced to legal file-name characters, is offered as the
            // initial file name.
            var nameWithLegalCharactersOnly =
                new FileNameCleaner().NameWithLegalCharactersOnly(_evaluationName);

            return ExternalExportFileLocationRequester.RequestExternalExportFileLocation(
                                                            DialogService,
                                                            nameWithLegalCharactersOnly);
        }

        private bool HasUnsavedChanges()
        {
            // Pending result updates are checked first. When that check returns true, the
            // unsaved-changes check is never called.
            if (_evaluationUnsavedChangesChecker.HasPendingResultUpdatesCheckAndDisplayMessage())
            {
                return true;
            }

            if (_evaluationUnsavedChangesChecker.HasUnsavedChangesCheckAndDisplayMessage())
            {
                return true;
            }

            return false;
        }

        public void ExportToJsonOrXmlFile(
                            ExternalExportFileLocation externalExportFileLocation,
                            Dispatcher userInterfaceDispatcher) {
            // The export runs on the calling thread. Only the closing of progress and the messages
            // depend on the dispatcher.
            var result = ExportToJsonOrXmlFile(
                                                externalExportFileLocation.ExternalExportFormat,
                                                externalExportFileLocation.AbsoluteFileLocation);

            // With a null dispatcher, the result is discarded: progress is not closed and no
            // message is shown.
            if (userInterfaceDispatcher == null)
            {
                return;
            }

            ProgressService.Close();

            if (!result.Result)
            {
                // Invoke blocks until the error dialog has run on the dispatcher's thread.
                userInterfaceDispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new Action(() => PresentErrorMessage(result)));
                return;
            }

            userInterfaceDispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(() => PresentExportToFileSuccessMessage(externalExportFileLocation.AbsoluteFileLocation)));
        }

        private EvaluationExportResult ExportToJsonOrXmlFile(ExternalExportFormat externalExportFormat, string absoluteExportFileName)
        {
            var result = new EvaluationExportResult();
            var evaluationForExternalExportResult = GetEvaluationForExternalExportAsXmlOrJson(externalExportFormat);
            // A failed fetch marks the result as failed and copies both error texts into it.
            if (!evaluationForExternalExportResult.Result.IsSuccess)
            {
                result.Result = false;
                result.ErrorDescription = evaluationForExternalExportResult.Result.ErrorDescription;
                result.ErrorDescriptionDetailed = evaluationForExternalExportResult.Result.ErrorDescriptionDetailed;
            }

            try
            {
                // The format is read from the fetch result, not from the parameter. An unknown
                // value throws InvalidOperationException, which neither catch block handles.
                switch (evaluationForExternalExportResult.ExternalExportFormat)
                {
                    case ExternalExportFormat.Json:
                        // File.WriteAllText without an encoding writes UTF-8 without a byte order
                        // mark, while the XML branch passes Encoding.UTF8, which writes one.
                        File.WriteAllText(absoluteExportFileName, evaluationForExternalExportResult.ReportDataJson);
                        break;
                    case ExternalExportFormat.Xml:
                        File.WriteAllText(absoluteExportFileName, evaluationForExternalExportResult.ReportDataXml, Encoding.UTF8);
                        break;
                    default:
                        throw new InvalidOperationException("Invalid export format.");
                }
            }
            catch (IOException exception)
            {
                // IOException and access denied are turned into a result; other exceptions
                // propagate.
                IoExceptionToExportResult(absoluteExportFileName, result, exception);

                return result;
            }
            catch (UnauthorizedAccessException exception)
            {
                result.Result = false;
                result.ErrorDescription = "Failed to create file since access to the selected location is denied.";
                // The detailed text is a newline, the path, another newline, then "Message: "
                // followed by the exception text.
                result.ErrorDescriptionDetailed = Environment.NewLine + absoluteExportFileName + Environment.NewLine + "Message: " + exception.Message;

                return result;
            }

            // When nothing was caught, the result still carries any failure recorded from the
            // fetch.
            return result;
        }

        public EvaluationForExternalExportResult GetEvaluationForExternalExportAsXmlOrJson(ExternalExportFormat externalExportFormat)
        {
            // The service receives the evaluation's metadata name, the GxP mode flag, the progress
            // service and the audit trail provider along with the format, and returns the
            // serialized text together with its own success result.
            return _reportDataExportService.GetEvaluationForExternalExportAsXmlOrJson(
                                                EvaluationModel.EvaluationPropertiesDataProvider.EvaluationMetadata.Name, 
                                                EvaluationModel.IsGxPMode,
                                                ProgressService,
                                                EvaluationModel.AuditTrailProvider,
                                                externalExportFormat);
        }

        /// <summary>
        /// The short description is the same for every IOException. Only the detailed part, which
        /// holds the path and the exception message, varies.
        /// </summary>
        private static void IoExceptionToExportResult(string absoluteExportFileName, EvaluationExportResult result, IOException ioException)
        {
            result.Result = false;
            result.ErrorDescription = string.Format(CultureInfo.CurrentCulture, "Failed to create file since a file with the selected name is already open.");
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("An exception was raised when attempts where made to create a file: ");
            stringBuilder.AppendLine(absoluteExportFileName);
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("Message: " + ioException.Message);
            result.ErrorDescriptionDetailed = stringBuilder.ToString();
        }

        /// <summary>
        /// The short and detailed descriptions are shown on separate lines in a single error box.
        /// </summary>
        private void PresentErrorMessage(EvaluationExportResult result)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(result.ErrorDescription);
            stringBuilder.AppendLine(result.ErrorDescriptionDetailed);
            DialogService.ShowMessageBoxError(stringBuilder.ToString());
        }

        private void PresentExportToFileSuccessMessage(string absoluteExportFileName)
        {
            var message =
                string.Format(
                        CultureInfo.CurrentCulture,
            "Evaluation exported to {0}.",
                   absoluteExportFileName);
            DialogService.ShowMessageBoxInfo(message);
        }

        #region Dispose

        /// <summary>
        /// This guard makes a second Dispose call a no-op.
        /// </summary>
        private bool _disposed;

        private void DisposeViewModels()
        {
            SolventCorrectionViewModel?.Dispose();
            PropertiesViewModel?.Dispose();
        }

        /// <summary>
        /// When disposing is false, the view models are left alone and only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                DisposeViewModels();
            }

            _disposed = true;
        }

        #endregion
    }
}
