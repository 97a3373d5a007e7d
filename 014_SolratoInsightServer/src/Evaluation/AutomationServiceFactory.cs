/*
 * Builds exported evaluation data transfer objects, either for API access or as report data, by
 * assembling the same view models an interactive client would use, but with no-op callbacks and no
 * help system. Both export methods create an item view model handler from the evaluation data and
 * a properties view model from the model. They then map every item model to an item view model and
 * pass that list to an export service. The item view models are disposed in a finally block. Only
 * the constructor's dependencies and a connection string parser built once are shared, and every
 * call reuses them.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.HomePresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using ReportEvaluationExportRoot = Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.EvaluationExportRoot;
using EvaluationData = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.EvaluationData;
using EvaluationExportResult = Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.EvaluationExportResult;

namespace Solrato.Insight.Server.Evaluation
{
    public sealed class AutomationServiceFactory
    {
        public AutomationServiceFactory(string connectionString, IDialogService dialogService, INavigator navigator, IGxPFeature gxp,
            IProgressService progressService, IServiceModeManager serviceModeManager)
        {
            // Parsed once here, then handed to every export service this factory creates.
            Parser = new ConnectionStringParser(connectionString);
            DialogService = dialogService;
            Navigator = navigator;
            Gxp = gxp;
            ProgressService = progressService;
            ServiceModeManager = serviceModeManager;
        }

        private IDialogService DialogService { get; }

        private INavigator Navigator { get; }

        private IGxPFeature Gxp { get; }

        private IProgressService ProgressService { get; }

        private IServiceModeManager ServiceModeManager { get; }

        private ConnectionStringParser Parser { get; }

        /// <summary>
        /// Returns exactly the pair produced by GetEvaluationForApiAccess; the export service and
        /// all item view models created for the call are disposed before it returns.
        /// </summary>
        public (EvaluationExportResult exportResult, EvaluationExportRoot exportRoot) CreateEvaluationDataTransferObjects(EvaluationModel model, EvaluationData data,
            bool isIncludeRunData, bool isExcludeChartData, bool hasUnsavedChanges)
        {
            EvaluationExportResult exportResult;
            EvaluationExportRoot exportRoot;
            // These helpers are created before the try, so if one of them throws there is no view
            // model list yet to clean up.
            var viewModelHandler = CreateEvaluationItemViewModelHandler(data);
            var propertiesViewModel = CreateEvaluationPropertiesViewModel(model);
            var sortedCurveProvider = model.CreateEvaluationSortedCurveProvider();
            // Starts as null so the finally block still works if the mapping below throws; the
            // dispose helper skips a null list.
            List<EvaluationItemViewModel>? evaluationItemViewModelList = null;
            try
            {
                // viewmodels and eventual disposables are created within the export service. 
                // But as view models are passed into the service you are responsible of disposing these
                evaluationItemViewModelList = model.EvaluationItemModels
                    .Select(viewModelHandler.CreateEvaluationItemViewModel)
                    .ToList();

                // The using declaration disposes the export service at the end of the try block,
                // which is before the finally block disposes the view models it was given.
                using var evaluationExportService = new EvaluationExportService(
                    evaluationItemViewModelList,
                    Parser,
                    propertiesViewModel,
                    sortedCurveProvider,
                    model.ConcentrationUnitProvider);

                // Both flags are read from the model right before the export and passed through
                // unchanged.
                var isGxpPublishedProcedure = model.IsGxPPublishedProcedure;
                var hasDraftVersion = model.EvaluationUnsavedChangesChecker.HasDraftVersion;

                (exportResult, exportRoot) = evaluationExportService.GetEvaluationForApiAccess(
                    model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                    isGxpPublishedProcedure,
                    hasDraftVersion,
                    hasUnsavedChanges,
                    model.HasPendingResultUpdates,
                    model.AuditTrailProvider,
                    isIncludeRunData,
                    isExcludeChartData,
                    ProgressService);
            }
            finally
            {
                DisposeEvaluaitonItemviewModels(evaluationItemViewModelList);
            }

            return (exportResult, exportRoot);
        }

        /// <summary>
        /// Follows the same sequence as CreateEvaluationDataTransferObjects but uses the report
        /// data export service, which takes an export point table factory instead of the sorted
        /// curve provider and concentration unit provider, and wraps its report data in a report
        /// export root.
        /// </summary>
        internal ReportEvaluationExportRoot CreatePreviousVersionEvaluationDataTransferObjects(EvaluationModel model, EvaluationData data, bool isIncludeRunData,
            bool isExcludeChartData, bool hasUnsavedChanges)
        {
            ReportEvaluationExportRoot evaluationExportRoot;
            var viewModelHandler = CreateEvaluationItemViewModelHandler(data);
            var propertiesViewModel = CreateEvaluationPropertiesViewModel(model);
            List<EvaluationItemViewModel>? evaluationItemViewModelList = null;
            try
            {
                // viewmodels and eventual disposables are created within the export service. 
                // But as view models are passed into the service you are responsible of disposing these
                evaluationItemViewModelList = model.EvaluationItemModels
                    .Select(viewModelHandler.CreateEvaluationItemViewModel)
                    .ToList();

                var exportService = new ReportDataExportService(
                    evaluationItemViewModelList,
                    Parser,
                    propertiesViewModel,
                    model.CreateExportReportPointTableFactory(),
                    null);

                var isGxpPublishedProcedure = model.IsGxPPublishedProcedure;
                var hasDraftVersion = model.EvaluationUnsavedChangesChecker.HasDraftVersion;

                // The audit trail provider is cast to the report layer's interface, so a provider
                // that does not implement it throws InvalidCastException here, inside the try. The
                // result is tagged with data format version 2.
                evaluationExportRoot = new ReportEvaluationExportRoot(exportService.CreateReportData(model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                    isGxpPublishedProcedure, ProgressService, (Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.IAuditTrailProvider)model.AuditTrailProvider), new Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.DataFormatInformation { DataFormatVersion = 2 });
            }
            finally
            {
                DisposeEvaluaitonItemviewModels(evaluationItemViewModelList);
            }

            return evaluationExportRoot;
        }

        /// <summary>
        /// The same no-op handler type is used both for the model callback and for the view model
        /// callback, because no user interface reacts to property edits in the server.
        /// </summary>
        private EvaluationPropertiesViewModel CreateEvaluationPropertiesViewModel(EvaluationModel model)
        {
            return new EvaluationPropertiesViewModel(
                new EvaluationPropertiesModel(model.EvaluationPropertiesDataProvider,
                    model.ChipEditsProvider,
                    model.IsGxPPublishedProcedure,
                    new EmptyEvaluationPropertiesCallbackHandler()),
                DialogService,
                true,
                null,
                new EmptyEvaluationPropertiesCallbackHandler(),
                Gxp);
        }

        /// <summary>
        /// Concentration unit display names are derived from the supplied evaluation data, so each
        /// call builds a handler for its own data.
        /// </summary>
        private EvaluationItemViewModelHandler CreateEvaluationItemViewModelHandler(EvaluationData data)
        {
            return new EvaluationItemViewModelHandler(DialogService, ProgressService,
                new NullHelpManager(), ServiceModeManager,
                new ConcentrationUnitDisplayNameProvider(new ConcentrationUnitProvider(data)));
        }

        /// <summary>
        /// Only view models that derive from ValidationBase are disposed; others are skipped by the
        /// as cast. Each disposal is guarded separately, so one failing view model does not stop
        /// the rest. It also does not replace an exception already leaving the try block of the
        /// caller.
        /// </summary>
        private static void DisposeEvaluaitonItemviewModels(List<EvaluationItemViewModel>? evaluationItemViewModelList)
        {
            evaluationItemViewModelList?.ForEach(vm =>
            {
                try
                {
                    (vm as ValidationBase)?.Dispose();
                }
                catch (Exception)
                {
                    // Intentionally left empty
                }
            });
        }

        /// <summary>
        /// Implements both callback interfaces with empty bodies so the properties model and view
        /// model can be constructed without a client.
        /// </summary>
        internal class EmptyEvaluationPropertiesCallbackHandler : IEvaluationPropertiesCallback, IEvaluationPropertiesModelCallback
        {
            public void EvaluationPropertiesEditPerformed()
            {
                // This function is currently intended for external units to do anything needed when editing has been finished.
                // This is currently not intended for server automation, ie currently there is nothing to do.
            }

            /// <summary>
            /// The server has no help context to set.
            /// </summary>
            public void SetCurrentHelpContext()
            {
            }
        }
    }
}
