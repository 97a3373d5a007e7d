/*
 * Builds an EvaluationExportRoot from item view models, evaluation properties and sorted run
 * curves, then either returns it with a combined result or writes it to a JSON file. Both public
 * entry points go through CreateEvaluationExportRoot. It fills one EvaluationData in a fixed
 * order: properties, optional run data curves, each item by its view model type, and for regulated
 * evaluations the audit trail. Each step appends an EvaluationExportResult to a shared list, and a
 * failure does not stop later steps. ComposeResult folds the list into one outcome, and a
 * ProgressHandler reports a percentage after each counted step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Insight.Api;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Definition;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Concentration;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.EpitopeBinning;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Serializers;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using EvaluationData = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationData;

// ReSharper disable once InconsistentNaming
namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    /// <summary>
    /// Exports a list of evaluation item view models by converting the presentation classes into an API DTO object structure
    /// and either returns this DTO or writes it to a JSON file.
    /// </summary>
    public sealed class EvaluationExportService : IDisposable
    {
        /// <summary>
        /// Turns a fixed step count into percentages: each Update adds one step and reports 100 ×
        /// done / total. With 5 steps, successive calls report 20, 40, 60, 80 and 100.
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
                _progressService.Update(100.0 * _itemCounter / _itemCount);
            }
        }


        /// <summary>
        /// Only GetEvaluationForApiAccess records this name; the JSON file export takes the
        /// software name from its caller.
        /// </summary>
        private const string SoftwareName = "Solrato Insight API Server";


        private readonly ILogger _logger;

        private readonly ICollection<EvaluationItemViewModel> _evaluationItemViewModels;
        private readonly EvaluationPropertiesViewModel _evaluationPropertiesViewModel;
        /// <summary>
        /// Taken from the provider's SortedCurves once, when the service is built; the provider
        /// itself is not consulted again.
        /// </summary>
        private readonly IEnumerable<ICurveDataModel> _sortedRunCurves;

        private readonly IConcentrationUnitProvider _concentrationUnitProvider;

        private readonly ConnectionStringParser _connectionStringParser;

        /// <summary>
        /// Guards Dispose so the properties view model is disposed at most once.
        /// </summary>
        private bool _disposed;

        public EvaluationExportService(
            ICollection<EvaluationItemViewModel> evaluationItemViewModels,
            ConnectionStringParser connectionStringParser,
            EvaluationPropertiesViewModel evaluationPropertiesViewModel,
            IEvaluationSortedCurveProvider sortedCurvesProvider,
            IConcentrationUnitProvider concentrationUnitProvider)
        {
            _logger = LogManager.Instance.GetLogger(GetType());

            _evaluationItemViewModels = evaluationItemViewModels;
            _connectionStringParser = connectionStringParser;
            _evaluationPropertiesViewModel = evaluationPropertiesViewModel;
            _sortedRunCurves = sortedCurvesProvider.SortedCurves;
            _concentrationUnitProvider = concentrationUnitProvider;
        }

        /// <summary>
        /// Builds the whole export tree in memory and returns it alongside the combined result,
        /// without writing anything to disk.
        /// </summary>
        public (EvaluationExportResult, EvaluationExportRoot) GetEvaluationForApiAccess(
            string evaluationName,
            bool isGxPEvaluation,
            bool hasGxPDraftVersion,
            bool hasUnsavedChanges,
            bool hasPendingResultUpdates,
            IAuditTrailProvider auditTrailProvider,
            bool isIncludeRunData,
            bool isExcludeChartData,
            IProgressService progressService)
        {
            _logger.Info($"Start generating data of evaluation {evaluationName}.");

            // Shared with every export step; each step appends its own result here instead of
            // throwing on failure.
            var results = new List<EvaluationExportResult>();
            var exportRoot = CreateEvaluationExportRoot(
                evaluationName,
                isGxPEvaluation,
                hasGxPDraftVersion,
                hasUnsavedChanges,
                hasPendingResultUpdates,
                auditTrailProvider,
                isIncludeRunData,
                isExcludeChartData,
                SoftwareName,
                results,
                progressService);
            // Step failures surface only through this composed result after the tree is complete,
            // not as exceptions.
            var result = ComposeResult(results);

            _logger.Info("Finished data generation.");

            return (result, exportRoot);
        }

        /// <summary>
        /// Runs the same pipeline as GetEvaluationForApiAccess with a caller-supplied software
        /// name, then serializes the root to exportFileName. The parameter order differs:
        /// progressService comes before auditTrailProvider.
        /// </summary>
        public EvaluationExportResult ExportEvaluationToJsonFile(
            string evaluationName,
            bool isGxPEvaluation,
            bool hasGxPDraftVersion,
            bool hasUnsavedChanges,
            bool hasPendingResultUpdates,
            IProgressService progressService,
            IAuditTrailProvider auditTrailProvider,
            bool isIncludeRunData,
            bool isExcludeChartData,
            string softwareName,
            string exportFileName)
        {
            _logger.Info($"ApiDtoCreator: Start generating data for JSON export of evaluation {evaluationName}.");

            var results = new List<EvaluationExportResult>();
            var exportRoot = CreateEvaluationExportRoot(
                evaluationName,
                isGxPEvaluation,
                hasGxPDraftVersion,
                hasUnsavedChanges,
                hasPendingResultUpdates,
                auditTrailProvider,
                isIncludeRunData,
                isExcludeChartData,
                softwareName,
                results,
                progressService);

            _logger.Info("ApiDtoCreator: Finished generation.");

            _logger.Info("ApiDtoCreator: Writing to JSON file.");

            // The file is written even when some steps failed; the composed result reports those
            // failures afterwards. An exception from the writer propagates, and no result is
            // returned.
            ExternalExportSerializeWriter.WriteToFileJson(exportRoot, exportFileName);

            _logger.Info("ApiDtoCreator: Finished writing to JSON file.");
            var result = ComposeResult(results);
            return result;
        }

        private EvaluationExportRoot CreateEvaluationExportRoot(
            string evaluationName,
            bool isGxPEvaluation,
            bool hasGxPDraftVersion,
            bool hasUnsavedChanges,
            bool hasPendingResultUpdates,
            IAuditTrailProvider auditTrailProvider,
            bool isIncludeRunData,
            bool isExcludeChartData,
            string softwareName,
            List<EvaluationExportResult> results,
            IProgressService progressService)
        {

            // One step is counted for evaluation properties, one for run data, and one per item
            // view model; for 3 items the handler divides by 5.
            var stepCount = 2 + _evaluationItemViewModels.Count;
            var progressHandler = new ProgressHandler(progressService, stepCount);
            var evaluationData = CreateEvaluationData(evaluationName, isGxPEvaluation, hasGxPDraftVersion, hasUnsavedChanges, hasPendingResultUpdates, auditTrailProvider, isIncludeRunData, isExcludeChartData, results, progressHandler);
            // Format information is created after the evaluation data is complete, so its
            // timestamp reflects when all steps finished.
            var dataFormatInformation = CreateDataFormatInformation(5, softwareName);

            return new EvaluationExportRoot
            {
                EvaluationData = evaluationData,
                DataFormatInformation = dataFormatInformation
            };
        }

        #region export functions

        /// <summary>
        /// Evaluation properties are exported first. The audit trail step at the end dereferences
        /// EvaluationProperties.RegulatedEvaluationProperties, so those must already be set by
        /// then.
        /// </summary>
        private EvaluationData CreateEvaluationData(
            string evaluationName,
            bool isGxPEvaluation,
            bool hasGxPDraftVersion,
            bool hasUnsavedChanges,
            bool hasPendingResultUpdates,
            IAuditTrailProvider auditTrailProvider,
            bool isIncludeRunData,
            bool isExcludeChartData,
            List<EvaluationExportResult> results,
            ProgressHandler progressHandler)
        {
            // once for the evaluation

            var evaluationData = new EvaluationData
            {
                EvaluationName = evaluationName,
                IsRegulated = isGxPEvaluation,
                HasUnsavedChanges = hasUnsavedChanges,
                HasPendingResultUpdatesInAnyEvaluationItem = hasPendingResultUpdates,
                Definitions = CreateDefinitions()
            };

            // The properties result is kept even when it is a failure, and the remaining steps
            // still run.
            var result = ExportEvaluationProperties(evaluationData, hasGxPDraftVersion);
            results.Add(result);
            progressHandler.Update();

            // Run data adds one result and one progress step, but only when the caller asks for
            // it.
            if (isIncludeRunData)
            {
                result = ExportRunDataCurves(evaluationData);
                results.Add(result);
                progressHandler.Update();
            }

            // possibly a multiple times for each evaluation item
            // all items are governed by lists to foster the possibility to add a variable number of items.
            var tempResults = ExportEvaluationItems(progressHandler, evaluationData, isExcludeChartData);
            // Item results follow the properties and run data results, so ComposeResult lists
            // errors in that order.
            results.AddRange(tempResults);

            // possibly audit trail
            if (isGxPEvaluation)
            {
                // This step returns no result and does not advance progress; any exception it
                // raises propagates out of the whole export.
                ExportServiceAuditTrail.ExportAuditTrail(auditTrailProvider, evaluationData);
            }

            return evaluationData;
        }

        /// <summary>
        /// Stamps the export with the given format version, the running application's version, the
        /// current local time with its UTC offset, and a fresh Guid, so each export can be told
        /// apart.
        /// </summary>
        private static DataFormatInformation CreateDataFormatInformation(int dataFormatVersion, string softwareName)
        {
            var appVersion = Common.ApplicationInfo.CurrentApplication.Info.Version;
            return new DataFormatInformation
            {
                DataFormatVersion = dataFormatVersion,
                CreatedBySoftwareName = softwareName,
                CreatedBySoftwareVersion = appVersion.ToString(),
                CreatedDateTime = DateToStringConverter.ToIso8601WithUtcOffset(DateTimeOffset.Now),
                ExportUniqueId = Guid.NewGuid()
            };
        }

        private static Definitions CreateDefinitions()
        {
            // Lists every value name of each DTO enum type, so a reader of the export can
            // interpret its enum fields. For example, an enum with values A and B yields EnumType
            // set to its simple name and Values ["A", "B"].
            var allDataTransferObjectEnumTypes = ReflectionSupport.GetDataTransferObjectEnumTypes().ToList();
            var enumDefinitions = new List<EnumDefinition>();

            foreach (var type in allDataTransferObjectEnumTypes)
            {
                var enumDefinition = new EnumDefinition
                {
                    EnumType = type.Name
                };

                var values = new List<string>();
                // Names come in the order Enum.GetValues returns them, which is sorted by
                // underlying value rather than by declaration order.
                foreach (var enumValue in Enum.GetValues(type))
                {
                    var value = enumValue.ToString();
                    values.Add(value);
                }
                enumDefinition.Values = values;

                enumDefinitions.Add(enumDefinition);
            }

            // Sorting by simple type name makes the list order independent of the order in which
            // reflection returns the types.
            enumDefinitions = enumDefinitions.OrderBy(d => d.EnumType).ToList();

            var dataTypeDefinitions = new DataTypeDefinitions()
            {
                EnumDefinitions = enumDefinitions
            };

            return new Definitions()
            {
                DataTypeDefinitions = dataTypeDefinitions
            };
        }

        /// <summary>
        /// Unlike CombineResults, this decides failure from the IsSuccess flags, and its summary
        /// text ends with a newline. Detail entries follow the order in which results were added.
        /// With no failures, a success with empty texts is returned.
        /// </summary>
        private static EvaluationExportResult ComposeResult(List<EvaluationExportResult> results)
        {
            var result = new EvaluationExportResult();

            if (results.Any(r => !r.IsSuccess))
            {
                result.IsSuccess = false;
                result.ErrorDescription = "The API evaluation data export has errors." + Environment.NewLine;

                foreach (var res in results)
                {
                    if (res.IsSuccess == false)
                    {
                        result.ErrorDescriptionDetailed += res.ErrorDescription + Environment.NewLine + res.ErrorDescriptionDetailed + Environment.NewLine;
                    }
                }
            }

            return result;
        }

        #endregion

        #region export evaluation

        /// <summary>
        /// Delegates using the connection string parser and properties view model held since
        /// construction.
        /// </summary>
        private EvaluationExportResult ExportEvaluationProperties(EvaluationData evaluationData, bool hasGxPDraftVersion)
        {
            return ExportServiceEvaluationProperties.ExportEvaluation(_connectionStringParser, _evaluationPropertiesViewModel, evaluationData, hasGxPDraftVersion);
        }

        private EvaluationExportResult ExportRunDataCurves(EvaluationData evaluationData
        )
        {
            const string name = "RunDataCurves";

            return ExportServiceRunData.ExportRunData(name, _sortedRunCurves, _concentrationUnitProvider, _evaluationPropertiesViewModel, evaluationData);
        }

        /// <summary>
        /// Dispatches each view model by runtime type to the matching export service. The checks
        /// are separate ifs, so a view model matching several types is exported, counted and added
        /// once per match. One matching none adds no result and no progress step.
        /// </summary>
        private List<EvaluationExportResult> ExportEvaluationItems(ProgressHandler progressHandler, EvaluationData evaluationData, bool isExcludeChartData)
        {
            // exports one or several (maybe all) types of evaluation items

            var results = new List<EvaluationExportResult>();

            _logger.Info(FormattableString.Invariant($"Generating data for {_evaluationItemViewModels.Count} evaluation items."));
            // Starts at -1 so the first increment gives index 0. Every view model takes an index,
            // matched or not, so logged indices match positions in the collection.
            var itemCounter = -1;
            foreach (var evaluationItemViewModel in _evaluationItemViewModels)
            {
                // Holds the result of the last matching export for the error log below; it stays
                // null when no type matched.
                EvaluationExportResult result = null; // each if(for each(!) item view model) group should export the result of the group

                itemCounter++;
                string itemInfo = $"[{itemCounter}]";

                if (evaluationItemViewModel is SensorgramViewModel evaluationItemSensorgram)
                {
                    _logger.Info($"{itemInfo} Sensorgram {evaluationItemViewModel.ModelBase.Name}");
                    // The sensorgram export receives the data provider and the settings panel
                    // items rather than the view model itself.
                    result = ExportServiceSensorgram.ExportEvaluation(
                        evaluationItemViewModel.ModelBase.Name,
                        evaluationItemSensorgram.ExportDataProvider,
                        evaluationItemSensorgram.EvalItemSettingsPanelViewModel.SettingItemViewModels,
                        evaluationData,
                        isExcludeChartData);
                    results.Add(result);
                    progressHandler.Update();
                }

                if (evaluationItemViewModel is PlotViewModel evaluationItemPlot)
                {
                    _logger.Info($"{itemInfo} Plot {evaluationItemViewModel.ModelBase.Name}");
                    result = ExportServicePlot.ExportEvaluation(
                        evaluationItemViewModel.ModelBase.Name,
                        evaluationItemPlot,
                        evaluationData,
                        isExcludeChartData);
                    results.Add(result);
                    progressHandler.Update();
                }

                if (evaluationItemViewModel is KineticsAffinityViewModel evaluationItemViewModelKineticsAffinity)
                {
                    _logger.Info($"{itemInfo} Kinetics/Affinity {evaluationItemViewModel.ModelBase.Name}");
                    // Only the kinetics/affinity export also receives the concentration unit
                    // provider.
                    result = ExportServiceKineticsAffinity.ExportEvaluation(
                        evaluationItemViewModel.ModelBase.Name,
                        evaluationItemViewModelKineticsAffinity,
                        evaluationData,
                        _concentrationUnitProvider,
                        isExcludeChartData);
                    results.Add(result);
                    progressHandler.Update();
                }

                if (evaluationItemViewModel is ConcentrationViewModel evaluationItemConcentration)
                {
                    _logger.Info($"{itemInfo} Concentration {evaluationItemViewModel.ModelBase.Name}");
                    result = ExportServiceConcentration.ExportEvaluation(
                        evaluationItemViewModel.ModelBase.Name,
                        evaluationItemConcentration,
                        evaluationData,
                        isExcludeChartData);
                    results.Add(result);
                    progressHandler.Update();
                }

                if (evaluationItemViewModel is EpitopeBinningViewModel evaluationItemViewModelEpitopeBinning)
                {
                    _logger.Info($"{itemInfo} Epitope binning {evaluationItemViewModel.ModelBase.Name}");
                    result = ExportServiceEpitopeBinning.ExportEvaluation(
                        evaluationItemViewModel.ModelBase.Name,
                        evaluationItemViewModelEpitopeBinning,
                        evaluationData,
                        isExcludeChartData);
                    results.Add(result);
                    progressHandler.Update();
                }

                // A failure is logged here and still stays in the returned list, so it also
                // reaches ComposeResult.
                if (result != null && result.IsSuccess == false)
                {
                    _logger.Error(result.ErrorDescription + " Detailed: " + result.ErrorDescriptionDetailed);
                }
            }

            return results;
        }

        #endregion

        /// <summary>
        /// Only the evaluation properties view model is disposed here; the item view models and
        /// providers passed in are not.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Null-conditional because the constructor stores the properties view model without
            // checking it for null.
            _evaluationPropertiesViewModel?.Dispose();

            _disposed = true;
        }
    }
}
