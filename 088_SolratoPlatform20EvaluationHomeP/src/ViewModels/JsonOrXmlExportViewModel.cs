/*
 * Exports an evaluation to a JSON or XML file that the user picks. Initialize builds export-only
 * solvent-correction and properties view models, then two export services that share the same item
 * list and properties view model. RequestExternalExportFileLocation stops while changes are
 * unsaved or result updates are pending, and otherwise asks for a file location.
 * ExportToJsonOrXmlFile routes XML to the report-data service, whose returned text is written
 * here, and JSON to the API DTO service, which writes the file itself. Failures, including IO and
 * access-denied exceptions, become an EvaluationExportResult that is shown as an error or success
 * message through the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using ApplicationInfo = Solrato.Platform20.Common.ApplicationInfo;
using EvaluationExportResult = Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.EvaluationExportResult;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    /// <summary>
    /// Initialize must be called before any export, because both export services stay null until it
    /// runs.
    /// </summary>
    public class JsonOrXmlExportViewModel : PropertyChangedNotifier
    {
        private readonly INavigator _navigator;
        private readonly string _evaluationName;
        private readonly ConnectionStringParser _connectionStringParser;
        /// <summary>
        /// Replaced on each Initialize, which is why this field and the next are not readonly.
        /// </summary>
        private IReportDataExportService _reportDataExportService;
        private EvaluationExportService _apiDtoCreator;
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;
        
        /// <summary>
        /// Set by Dispose(bool), so any later call to it returns at once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Only stores its dependencies; view models and services are built later by Initialize.
        /// </summary>
        public JsonOrXmlExportViewModel(EvaluationModel evaluationModel, ICollection<EvaluationItemListItemViewModel> evaluationItems, Dispatcher userInterfaceDispatcher, string evaluationName, ConnectionStringParser connectionStringParser, EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker, IDialogService dialogService, IProgressService progressService, INavigator navigator) {
            EvaluationModel = evaluationModel;
            EvaluationItems = evaluationItems;
            UserInterfaceDispatcher = userInterfaceDispatcher;
            _evaluationName = evaluationName;
            _connectionStringParser = connectionStringParser;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
            DialogService = dialogService;
            ProgressService = progressService;
            _navigator = navigator;
        }

        private EvaluationModel EvaluationModel { get; }

        private ICollection<EvaluationItemListItemViewModel> EvaluationItems { get; }

        private Dispatcher UserInterfaceDispatcher { get; }

        private IDialogService DialogService { get; }

        private IProgressService ProgressService { get; }

        /// <summary>
        /// Null when the evaluation has no solvent corrections, so it is created only when there is
        /// something to export.
        /// </summary>
        private SolventCorrectionViewModel SolventCorrectionViewModel { get; set; }

        private EvaluationPropertiesViewModel PropertiesViewModel { get; set; }

        /// <summary>
        /// The previous view models are disposed first, so calling Initialize again replaces them
        /// rather than leaving the old pair undisposed.
        /// </summary>
        public void Initialize() {
            DisposeViewModels();

            if (EvaluationModel.SolventCorrectionModel.HaveSolventCorrections) {
                SolventCorrectionViewModel = SolventCorrectionViewModel.CreateForExport(EvaluationModel.SolventCorrectionModel, EvaluationModel.CurveFilterManager,
                    EvaluationModel.ReportPointDefinitionsEditorModel, DialogService, ProgressService);
            }
            else {
                SolventCorrectionViewModel = null;
            }
            
            var evaluationPropertiesModel = new EvaluationPropertiesModel(EvaluationModel.EvaluationPropertiesDataProvider, EvaluationModel.ChipEditsProvider, EvaluationModel.IsGxPPublishedProcedure);

            PropertiesViewModel = new EvaluationPropertiesViewModel(evaluationPropertiesModel,
                null, // Dialog service not used since it's for export
                EvaluationModel.SolventCorrectionModel.SolventCorrectionPerformed,
                null, null, EvaluationModel.GxPFeature); // no security handler here; Not callback, since we only will use it for export

            // Materialized once so that both services receive the same list of inner item view
            // models.
            var evaluationItemViewModels = EvaluationItems.Select(e => e.EvaluationItemViewModel).ToList();

            // Built after PropertiesViewModel has been assigned, because it takes that instance;
            // the API DTO service below depends on the same order.
            _reportDataExportService = new ReportDataExportService(evaluationItemViewModels,
                    _connectionStringParser,
                    PropertiesViewModel,
                    EvaluationModel.CreateExportReportPointTableFactory(),
                    UserInterfaceDispatcher);

            _apiDtoCreator = CreateApiDtoCreator(evaluationItemViewModels);
            }

        private EvaluationExportService CreateApiDtoCreator(List<EvaluationItemViewModel> evaluationItemViewModels) {

            // A new sorted-curve provider is created on each call, so each Initialize gives the
            // API service its own provider.
            var evaluationSortedCurveProvider = EvaluationModel.CreateEvaluationSortedCurveProvider();
            var concentrationUnitProvider = EvaluationModel.ConcentrationUnitProvider;
            return new EvaluationExportService(evaluationItemViewModels, _connectionStringParser, PropertiesViewModel, evaluationSortedCurveProvider, concentrationUnitProvider);
        }

        /// <summary>
        /// Returns null when unsaved changes or pending updates block the export, and the caller
        /// must treat that as no export. The evaluation name, cleaned of illegal characters, is
        /// offered as the suggested file name.
        /// </summary>
        public ExternalExportFileLocation RequestExternalExportFileLocation() {

            if (HasUnsavedChanges()) {
                return null;
            }

            var evaluationFileNameWithLegalCharactersOnly = SpreadsheetExportPresentation.ViewModels.EvaluationExportViewModel.CleanFileName(_evaluationName);
            // The dialog captions name the latest (API) and the previous (report data) format versions.
            return new ExternalExportFileLocationRequester(Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationData.DataFormatVersion, ReportDataExport.DataTransferObjects.ReportEvaluation.DataFormatVersion).RequestExternalExportFileLocation(DialogService,
                evaluationFileNameWithLegalCharactersOnly);
        }

        /// <summary>
        /// The second check runs only when the first returns false, so the user is never asked
        /// about saving while pending result updates already block the export.
        /// </summary>
        private bool HasUnsavedChanges(){
            if (_evaluationUnsavedChangesChecker.HasPendingResultUpdatesCheckAndDisplayMessage()) {
                return true;
            }
            if (_evaluationUnsavedChangesChecker.HasUnsavedChangesThatTheUserWantsToSave()) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The export runs synchronously on the calling thread. With a null dispatcher it returns
        /// straight after exporting, without closing progress or showing any message.
        /// </summary>
        public void ExportToJsonOrXmlFile(ExternalExportFileLocation externalExportFileLocation, Dispatcher userInterfaceDispatcher) {
            var result = ExportToJsonOrXmlFile(externalExportFileLocation.ExternalExportFormat, externalExportFileLocation.AbsoluteFileLocation);

            if (userInterfaceDispatcher == null) {
                return;
            }

            // Progress is closed before either message appears. Invoke blocks until the message
            // delegate has run on the UI thread.
            ProgressService.Close();
            if (!result.IsSuccess) {
                userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => PresentErrorMessage(result)));
                return;
            }

            userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => PresentExportToFileSuccessMessage(externalExportFileLocation.AbsoluteFileLocation)));
        }

        /// <summary>
        /// The result keeps its constructed state unless a service reports failure or an IO or
        /// access exception is caught. Any other exception, including the one for an unknown
        /// format, propagates to the caller.
        /// </summary>
        private EvaluationExportResult ExportToJsonOrXmlFile(ExternalExportFormat externalExportFormat, string absoluteExportFileName) {

            var result = new EvaluationExportResult();

            // Both flags are read before exporting and are passed only to the latest-format path;
            // the previous format carries no draft or unsaved flags.
            var hasDraftVersion = _evaluationUnsavedChangesChecker.Model.HasDraftVersion;
            var hasUnsavedChanges = _evaluationUnsavedChangesChecker.Model.HasUnsavedChangesIgnoreReportExportSettings;
            try {

                ReportDataExportResult reportDataExportResult;

                // XML takes the previous-format path and JSON the latest, as decided by
                // IsPreviousFormat.
                if (IsPreviousFormat(externalExportFormat)) {
                    var reportDataExportFileFormat = GetPreviousExportFileFormat(externalExportFormat);

                    // This version's service returns the text (without draft/unsaved flags); it is written here.
                    var evaluationForExternalExport = _reportDataExportService.GetEvaluationForExternalExportAsXmlOrJson(EvaluationModel.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                        EvaluationModel.IsGxPPublishedProcedure, ProgressService, (EvaluationManagement.AuditTrail.IAuditTrailProvider)EvaluationModel.AuditTrailProvider, externalExportFormat);
                    // WriteAllText replaces any existing file. IOException and
                    // UnauthorizedAccessException raised here are turned into a failed result by
                    // the handlers below.
                    File.WriteAllText(absoluteExportFileName, reportDataExportFileFormat == ReportDataExportFileFormat.Xml ? evaluationForExternalExport.ReportDataXml : evaluationForExternalExport.ReportDataJson);
                    reportDataExportResult = evaluationForExternalExport.Result;
                } else {
                    string productName = ApplicationInfo.CurrentApplication.Info.ProductName;

                    // Mapping to ReportDataExportResult lets the single failure check below handle
                    // both paths the same way.
                    reportDataExportResult = MapEvaluationExportResultToReportDataExportResult(_apiDtoCreator.ExportEvaluationToJsonFile(EvaluationModel.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                        EvaluationModel.IsGxPPublishedProcedure, hasDraftVersion, hasUnsavedChanges, EvaluationModel.HasPendingResultUpdates, ProgressService, EvaluationModel.AuditTrailProvider, 
                        false, false, // include run data, exclude chart data: the requester (101) offers only plain JSON as latest format
                        productName, absoluteExportFileName));
                }

                // Only the failure case copies fields; on success the result is left as
                // constructed.
                if (reportDataExportResult.IsSuccess == false) {
                    result.IsSuccess = false;
                    result.ErrorDescription = reportDataExportResult.ErrorDescription;
                    result.ErrorDescriptionDetailed = reportDataExportResult.ErrorDescriptionDetailed;
                }

            } catch (IOException exception) {
                // The helper fills the passed result in place, and that same result is then
                // returned.
                IoExceptionToExportResult(absoluteExportFileName, result, exception);
                return result;
            } catch (UnauthorizedAccessException exception) {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to create file since access to the selected location is denied.";
                // Gives, for example, a blank line, the path, a line break and then "Message: "
                // followed by the exception text.
                result.ErrorDescriptionDetailed = Environment.NewLine + absoluteExportFileName + Environment.NewLine + "Message: " + exception.Message;
                return result;
            }

            return result;
        }
        
        /// <summary>
        /// Xml is the previous format (the only XML the requester offers); Json is the latest, and
        /// any other value throws.
        /// </summary>
        private static bool IsPreviousFormat(ExternalExportFormat externalExportFormat) {
            switch (externalExportFormat) {
                case ExternalExportFormat.Json:
                    return false;
                case ExternalExportFormat.Xml: // the requester (101) offers XML only in the previous format
                    return true;
                default:
                    // Any value other than Json or Xml ends up here, and ExportToJsonOrXmlFile
                    // does not catch this exception.
                    throw new ArgumentOutOfRangeException(nameof(externalExportFormat), externalExportFormat, null);
            }
        }


        /// <summary>
        /// Chooses the older file format. This must only be called after IsPreviousFormat has
        /// returned true, or it throws.
        /// </summary>
        private static ReportDataExportFileFormat GetPreviousExportFileFormat(ExternalExportFormat externalExportFormat) {
            switch (externalExportFormat) {
                case ExternalExportFormat.Xml:
                    return ReportDataExportFileFormat.Xml;
                default:
                    throw new ArgumentOutOfRangeException(nameof(externalExportFormat), "Only the previous version of Json or Xml is handled.");
            }
        }

        /// <summary>
        /// Copies exactly the three fields the caller checks: IsSuccess and both error
        /// descriptions.
        /// </summary>
        private static ReportDataExportResult MapEvaluationExportResultToReportDataExportResult(EvaluationExportResult evaluationExportResult) {
            return new ReportDataExportResult { ErrorDescription = evaluationExportResult.ErrorDescription, ErrorDescriptionDetailed = evaluationExportResult.ErrorDescriptionDetailed, IsSuccess = evaluationExportResult.IsSuccess };
        }

        /// <summary>
        /// The summary text is the same for every IOException; only the detailed text carries the
        /// path and the exception message.
        /// </summary>
        private static void IoExceptionToExportResult(string absoluteExportFileName, EvaluationExportResult result, IOException ioException) {
            result.IsSuccess = false;
            result.ErrorDescription = string.Format(CultureInfo.CurrentCulture, "Failed to create file since a file with the selected name is already open.");

            var message = new StringBuilder();
            // The leading blank line separates the detail from the summary when
            // PresentErrorMessage joins them.
            message.AppendLine();
            message.AppendLine("An exception was raised when attempts where made to create a file: ");
            message.AppendLine(absoluteExportFileName);
            message.AppendLine();
            message.AppendLine("Message: " + ioException.Message);
            result.ErrorDescriptionDetailed = message.ToString();
        }

        /// <summary>
        /// Shows the summary and the detail on separate lines in one error box. It is called
        /// through the UI dispatcher.
        /// </summary>
        private void PresentErrorMessage(EvaluationExportResult result) {
            var message = new StringBuilder();
            message.AppendLine(result.ErrorDescription);
            message.AppendLine(result.ErrorDescriptionDetailed);

            DialogService.ShowMessageBoxError(message.ToString());
        }


        /// <summary>
        /// Called through the UI dispatcher once the export has reported success; the message names
        /// the absolute file path.
        /// </summary>
        private void PresentExportToFileSuccessMessage(string absoluteExportFileName) {
            string message = string.Format(CultureInfo.CurrentCulture, "Evaluation exported to {0}.", absoluteExportFileName);
            DialogService.ShowMessageBoxInfo(message);

        }

        /// <summary>
        /// Does nothing for a view model that has not been created yet, so it also works before the
        /// first Initialize.
        /// </summary>
        private void DisposeViewModels() {
            SolventCorrectionViewModel?.Dispose();
            PropertiesViewModel?.Dispose();
        }

        /// <summary>
        /// When disposing is false, the child view models are not disposed, but the object is still
        /// marked as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (_disposed) {
                return;
            }

            if (disposing) {
                DisposeViewModels();
            }

            _disposed = true;
        }
    }
}
