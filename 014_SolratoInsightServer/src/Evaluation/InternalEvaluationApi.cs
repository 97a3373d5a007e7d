/*
 * Answers evaluation and run data requests against the database. Each public request opens an
 * EvaluationService and an AssayManagerService for the stored connection string and finds its
 * target, either by GUID or by folder path plus name. It then opens the target through the shared
 * IEvaluationDataManager, exports data transfer objects through the AutomationServiceFactory using
 * the model's evaluation model, and closes the data manager. DataManager is instance state that
 * each request opens, reads and closes in that order. Dispose releases only the model's assay
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api;
using Solrato.Insight.Api.Current.Evaluation;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;
using Solrato.Insight.Server.AssayManagement;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.MainBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport;
using Solrato.Insight.Api.Current.Assay;

namespace Solrato.Insight.Server.Evaluation
{
    public sealed class InternalEvaluationApi : IDisposable
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Every dependency is required; a null argument throws before the logger is created or the
        /// resource mode is set.
        /// </summary>
        public InternalEvaluationApi(IEvaluationDataManager dataManager, string connectionString, AutomationServiceFactory serviceFactory, MainModel model)
        {
            DataManager = dataManager ?? throw new ArgumentNullException(nameof(dataManager));
            ConnectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
            ServiceFactory = serviceFactory ?? throw new ArgumentNullException(nameof(serviceFactory));
            Model = model ?? throw new ArgumentNullException(nameof(model));
            _logger = LogManager.Instance.GetLogger(GetType());
            ResourceFinder.SetUiLessMode(true);
        }

        private IEvaluationDataManager DataManager { get; }

        private MainModel Model { get; }

        private string ConnectionString { get; }

        private AutomationServiceFactory ServiceFactory { get; }

        /// <summary>
        /// Returns a response with Status Error and an Error text for every failure,
        /// including export failures, not only for lookups that miss.
        /// </summary>
        public GetEvaluationDataResponse OpenEvaluationAndGetDataTransferObjects(GetEvaluationDataRequest request)
        {
            // The EvaluationService is never referenced. It only exists for the duration of this
            // block and is disposed on every exit, including the early error return.
            using (new EvaluationService(ConnectionString))
            using (var assayManagerService = new AssayManagerService(ConnectionString))
            {
                // On failure, OpenEvaluation has already built and logged the error response, so
                // it is returned unchanged.
                if (!OpenEvaluation(request, assayManagerService, out var getEvaluationError))
                    return getEvaluationError;

                var isIncludeRunData = request.IsIncludeRunData;
                var isExcludeChartData = request.IsExcludeChartData;

                // The final argument is false here, whereas OpenRun passes true at the same
                // position.
                var (evaluationExportResult, evaluationExportRoot) =
                    ServiceFactory.CreateEvaluationDataTransferObjects(Model.EvaluationModel, DataManager.EvaluationData,
                    isIncludeRunData, isExcludeChartData, false);
                // The "is { }" pattern skips the assignment when any link in the chain is null;
                // otherwise the exported info receives the id of the evaluation that was opened.
                if (evaluationExportRoot?.EvaluationData?.EvaluationProperties?.EvaluationInfo is { } evaluationInfo) evaluationInfo.EvaluationId = DataManager.EvaluationId;

                // The data manager is closed before the export result is checked, so it is
                // released on both the success path and the export error path.
                DataManager.Close();

                if (!evaluationExportResult.IsSuccess)
                {
                    return CreateGetEvaluationError(evaluationExportResult.ErrorDescription);
                }

                return new GetEvaluationDataResponse
                {
                    EvaluationExportRoot = evaluationExportRoot,
                    Status = EvaluationRequestResult.Success
                };
            }
        }

        /// <summary>
        /// Follows the same open, export and close sequence, but returns the older DTO shape. Any
        /// open failure is reduced to a null return and its error text is discarded.
        /// </summary>
        internal Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.EvaluationExportRoot OpenEvaluationAndGetPreviousVersionDataTransferObjects(GetEvaluationDataRequest request)
        {
            using (new EvaluationService(ConnectionString))
            using (var assayManagerService = new AssayManagerService(ConnectionString))
            {
                if (!OpenEvaluation(request, assayManagerService, out GetEvaluationDataResponse getEvaluationError))
                    return null;

                var isIncludeRunData = request.IsIncludeRunData;
                var isExcludeChartData = request.IsExcludeChartData;

                Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.EvaluationExportRoot evaluationExportRoot =
                    ServiceFactory.CreatePreviousVersionEvaluationDataTransferObjects(Model.EvaluationModel, DataManager.EvaluationData,
                    isIncludeRunData, isExcludeChartData, false);

                DataManager.Close();

                return evaluationExportRoot;
            }
        }

        /// <summary>
        /// Resolves the request to a single evaluation id and opens it in DataManager. It returns
        /// true only when the evaluation is opened and contains no non-sensorgram curves; otherwise
        /// it returns false with an error response in the out parameter.
        /// </summary>
        private bool OpenEvaluation(GetEvaluationDataRequest request, AssayManagerService assayManagerService, out GetEvaluationDataResponse getEvaluationError)
        {
            string folderPath = "";
            string evaluationName = "";
            bool isIncludeRunData = request.IsIncludeRunData;
            bool isExcludeChartData = request.IsExcludeChartData;
            Guid? evalFolderId = null;

            Guid matchingEvaluationId;
            OpenResult openResult;
            // A non-empty EvaluationId takes precedence over PathToEvaluation. An id of Guid.Empty
            // counts as absent, so the path is used instead.
            if (request.EvaluationId is { } evaluationId && evaluationId != Guid.Empty)
            {
                _logger.Info($"Open evaluation requested. EvaluationId='{request.EvaluationId}'"
                             + $" IsIncludeRunData={isIncludeRunData}"
                             + $" IsExcludeChartData={isExcludeChartData}");
            }
            else
            {
                IList<string> pathToEvaluation = request.PathToEvaluation;
                _logger.Info($"Open evaluation requested. Path='{(pathToEvaluation == null ? "null" : string.Join("/", pathToEvaluation))}'"
                             + $" IsIncludeRunData={isIncludeRunData}"
                             + $" IsExcludeChartData={isExcludeChartData}");
                folderPath = Api.PathSupport.ToBackslashSeparatedPath(
                    Api.PathSupport.GetFolderPath(pathToEvaluation));

                // In the path branch, the last path element is the evaluation name and the earlier
                // elements form the folder path.
                evaluationName = pathToEvaluation.Last();

                // The root is the single folder without a parent; SingleOrDefault throws if more
                // than one such folder exists.
                var rootFolder = assayManagerService.FolderReader.AllFolders()
                    .SingleOrDefault(f => f.ParentFolder == null) as Folder;
                // If any folder along the path is missing, evalFolderId stays null and is passed
                // to the predicate as null.
                evalFolderId = GetFolder(rootFolder, folderPath)?.FolderId;
            }

            // Only the first matching id is used. When nothing matches, FirstOrDefault yields
            // Guid.Empty, which the check below treats as not found.
            matchingEvaluationId = assayManagerService.EvaluationReader.GetMatchingEvaluationIds(
                request.EvaluationId is { } evaluationId1 && evaluationId1 != Guid.Empty
                    ? EvaluationIdPredicate(request.EvaluationId)
                    : FolderAndNamePredicate(evalFolderId, evaluationName)
            ).FirstOrDefault();

            // The error text names the criterion that was actually searched: either the GUID, or
            // the folder path and the name.
            if (matchingEvaluationId == Guid.Empty)
            {
                string errorMessage = "The evaluation could not be found.";

                if (request.EvaluationId is { } evaluationId2 && evaluationId2 != Guid.Empty)
                {
                    errorMessage += $" EvaluationId(GUID):'{request.EvaluationId}'";
                }
                else
                {
                    errorMessage += $" Folder path:'{folderPath}'";
                    errorMessage += $" Evaluation name:'{evaluationName}'";
                }

                _logger.Error(errorMessage);
                getEvaluationError = CreateGetEvaluationError(errorMessage);
                return false;
            }

            // Any result other than OK is returned as an error whose text is the enum member name.
            openResult = DataManager.OpenEvaluation(matchingEvaluationId);
            if (openResult != OpenResult.OK)
            {
                getEvaluationError = CreateGetEvaluationError(openResult.ToString());
                return false;
            }
            // The evaluation is already open at this point, so DataManager is closed before the
            // error is returned.
            if (DataManager.EvaluationData.HasNonSensorgramCurves)
            {
                DataManager.Close();
                getEvaluationError = CreateGetEvaluationError("Evaluations based on runs containing non-sensorgram curves are not supported by the API.");
                return false;
            }

            getEvaluationError = null;
            return true;
        }

        /// <summary>
        /// The predicates are built as expression trees rather than compiled delegates, so the
        /// readers receive an expression they can inspect. The Guid? comparison is lifted, so a
        /// null id equals only a null value.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<Solrato.Platform20.DAL.Entity.Models.Evaluation, bool>> EvaluationIdPredicate(Guid? evaluationId) =>
           e => e.EvaluationId == evaluationId;

        private static System.Linq.Expressions.Expression<Func<Solrato.Platform20.DAL.Entity.Models.Evaluation, bool>> FolderAndNamePredicate(Guid? evalFolderId, string evalName) =>
            e => e.Folder.FolderId == evalFolderId && e.Name == evalName;

        /// <summary>
        /// Locates one run, opens it with an empty predefined evaluation method applied, and
        /// exports it as an evaluation whose name and properties are stripped. Errors are reported
        /// through Success = false and Error.
        /// </summary>
        public GetRunDataResponse OpenRun(GetRunDataRequest request)
        {
            using (new EvaluationService(ConnectionString))
            using (var assayManagerService = new AssayManagerService(ConnectionString))
            {
                IList<string> runPath = request.RunPath;
					_logger.Info($"Open run requested. Path='{(runPath == null ? "null" : string.Join("/", runPath))}'");
                // The folder path and run name are derived from RunPath even when a RunId is
                // supplied, but they are only used for the lookup and the error text when the id
                // is absent.
                string folderPath = Api.PathSupport.ToBackslashSeparatedPath(
                    Api.PathSupport.GetFolderPath(runPath));
                string runName = Api.PathSupport.GetFileName(runPath);
                Guid? runFolderId = null;

                // A folder walk is only needed for a name lookup; a non-empty RunId matches
                // directly on RunId.
                if (!(request.RunId is { } runId) || runId == Guid.Empty)
                {
                    var rootFolder = assayManagerService.FolderReader.AllFolders()
                        .SingleOrDefault(f => f.ParentFolder == null) as Folder;
                    runFolderId = GetFolder(rootFolder, folderPath)?.FolderId;
                }

                var matchingRunId = assayManagerService.RunReader.GetMatchingRunIds(
                    request.RunId is { } runId1 && runId1 != Guid.Empty
                        ? RunIdPredicate(request.RunId)
                        : FolderAndRunNamePredicate(runFolderId, runName)
                ).FirstOrDefault();

                if (matchingRunId == Guid.Empty)
                {
                    string errorMessage = "The run could not be found.";

                    if (request.RunId is { } runId2 && runId2 != Guid.Empty)
                    {
                        errorMessage += $" RunId(GUID):'{request.RunId}'";
                    }
                    else
                    {
                        errorMessage += $" Folder path:'{folderPath}'";
                        errorMessage += $" Run name: '{runName}'";
                    }

                    _logger.Error(errorMessage);

                    return CreateGetRunError(errorMessage);
                }

                // A template built from a new default entity is passed, so the runs are opened
                // with that template applied.
                var predefinedEvaluationMethodFile = new PredefinedEvaluationMethodFile(new PredefinedEvaluationMethodFileEntity());

                var openResult = DataManager.OpenRunsAndApplyEvaluationTemplate(new List<Guid> { matchingRunId }, predefinedEvaluationMethodFile);

                if (openResult != OpenResult.OK)
                {
                    return CreateGetRunError(openResult.ToString());
                }

                // Both run data and chart exclusion are requested here; the third flag is true,
                // whereas the evaluation requests pass false.
                var (evaluationExportResult, evaluationExportRoot) = ServiceFactory.CreateEvaluationDataTransferObjects(Model.EvaluationModel, DataManager.EvaluationData,
                    true,
                    true,
                    true
                );
                DataManager.Close();
                // The evaluation name and properties are cleared before the success check, so a
                // run response carries neither field on either path.
                evaluationExportRoot.EvaluationData.EvaluationName = null;
                evaluationExportRoot.EvaluationData.EvaluationProperties = null;
                if (evaluationExportResult.IsSuccess)
                {
                    return new GetRunDataResponse { EvaluationExportRoot = evaluationExportRoot, Success = true };
                }

                return CreateGetRunError(evaluationExportResult.ErrorDescription);
            }
        }

        private static System.Linq.Expressions.Expression<Func<Solrato.Platform20.DAL.Entity.Models.Run, bool>> FolderAndRunNamePredicate(Guid? runFolderId, string runName) =>
            e => e.Folder.FolderId == runFolderId && e.Name == runName;
        private static System.Linq.Expressions.Expression<Func<Solrato.Platform20.DAL.Entity.Models.Run, bool>> RunIdPredicate(Guid? runId) =>
            e => e.RunId == runId;

        private static GetEvaluationDataResponse CreateGetEvaluationError(string message) =>
            new GetEvaluationDataResponse { Status = EvaluationRequestResult.Error, Error = message };

        private static GetRunDataResponse CreateGetRunError(string message) =>
            new GetRunDataResponse { Success = false, Error = message };

        /// <summary>
        /// Walks from rootFolder down through NormalChildFolders, matching each path segment by
        /// exact, case-sensitive name. It returns null at the first segment without a child. For
        /// example, "Root\A\B" yields the segments Root, A and B; the first is skipped as the root
        /// itself, so the walk goes to child A and then to its child B.
        /// </summary>
        private static Solrato.Platform20.DAL.Entity.Models.Folder GetFolder(Solrato.Platform20.DAL.Entity.Models.Folder rootFolder, string v)
        {
            // Both separators are accepted, and empty or whitespace segments from doubled or
            // trailing separators are dropped. A path that has only the root segment returns
            // rootFolder itself.
            var parts = v.Split(['\\', '/']).Where(s => !string.IsNullOrWhiteSpace(s)).Skip(1);
            var folder = rootFolder;
            foreach (var part in parts)
            {
                var child = folder.NormalChildFolders.FirstOrDefault(f => f.Name == part);
                if (child == null)
                    return null;
                folder = child;
            }

            return folder;
        }

        /// <summary>
        /// Only the model's assay manager is released; DataManager and the service factory are left
        /// as they are.
        /// </summary>
        public void Dispose()
        {
            Model?.DisposeAssayManager();
        }
    }
}
