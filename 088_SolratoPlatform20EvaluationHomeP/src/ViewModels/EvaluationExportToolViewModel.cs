/*
 * Provides the "Export to spreadsheet" tool: the constructor only stores the evaluation model and
 * services, and each time the tool becomes active it disposes the previous child view models and
 * builds fresh ones on the UI dispatcher. Initialize builds the solvent correction and properties
 * view models first, then updates the export model through the optional callback. It then hands
 * everything to a new EvaluationExportViewModel, which the view binds to. Dispose releases the
 * same three child view models that each reactivation replaces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Export;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    /// <summary>
    /// Creates a view model for <see cref="EvaluationToolViewModelBase"/>
    /// that allows for exporting an evaluaton to spread sheet.
    /// </summary>
    public class EvaluationExportToolViewModel : EvaluationToolViewModelBase
    {
        /// <summary>
        /// Replaced with a new instance on every activation, and only Initialize assigns it through
        /// the private setter.
        /// </summary>
        private EvaluationExportViewModel _evaluationExportViewModel;
        private readonly INavigator _navigator;
        private readonly ConnectionStringParser _connectionStringParser;
        private readonly IEvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;

        /// <summary>
        /// These hold constructor arguments untouched until Initialize reads them, so nothing is
        /// built until the tool is first activated.
        /// </summary>
        private EvaluationModel Model { get; set; }
        private IEnumerable<IEvaluationItemViewModelProvider> EvaluationItems { get; set; }
        private Dispatcher UserInterfaceDispatcher { get; set; }
        private IDialogService DialogService { get; set; }
        private IProgressService ProgressService { get; set; }
        private IEvaluationExportCallback Callback { get; set; }
        /// <summary>
        /// Null whenever the model has no solvent corrections, and DisposeViewModels tolerates that
        /// through its null-conditional calls.
        /// </summary>
        private SolventCorrectionViewModel SolventCorrectionViewModel { get; set; }
        private EvaluationPropertiesViewModel PropertiesViewModel { get; set; }

        private bool _disposed;

        /// <summary>
        /// Gets or sets the export view model
        /// </summary>
        public EvaluationExportViewModel EvaluationExportViewModel
        {
            get => _evaluationExportViewModel;
            private set
            {
                // A reference comparison, so assigning the same instance raises no
                // PropertyChanged, while every new instance from Initialize does.
                if (value == _evaluationExportViewModel)
                {
                    return;
                }

                _evaluationExportViewModel = value;
                RaisePropertyChanged(() => EvaluationExportViewModel);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportToolViewModel"/> class
        /// </summary>
        public EvaluationExportToolViewModel(
            EvaluationModel model,
            IEnumerable<IEvaluationItemViewModelProvider> evaluationItems,
            Dispatcher userInterfaceDispatcher,
            IDialogService dialogService,
            IProgressService progressService,
            IEvaluationExportCallback callback,
            INavigator navigator,
            ConnectionStringParser connectionStringParser,
            IGxPFeature gxPFeature,
            IEvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker)
            : base("Export to spreadsheet", EvaluationItemType.Export, gxPFeature)
        {
            Model = model;
            EvaluationItems = evaluationItems;
            UserInterfaceDispatcher = userInterfaceDispatcher;
            DialogService = dialogService;
            ProgressService = progressService;
            Callback = callback;
            _navigator = navigator;
            _connectionStringParser = connectionStringParser;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
        }

        private void Initialize()
        {
            // Runs before anything is rebuilt so the view models from the previous activation are
            // released; without it each reactivation would leave the old instances undisposed.
            DisposeViewModels();
            var evaluationExportImageCreator = new EvaluationExportImageCreator(UserInterfaceDispatcher);
            // Only an evaluation with solvent corrections gets this view model; otherwise null
            // flows into the export view model as its solvent correction argument.
            SolventCorrectionViewModel = Model.SolventCorrectionModel.HaveSolventCorrections
                ? SolventCorrectionViewModel.CreateForExport(
                    Model.SolventCorrectionModel,
                    Model.CurveFilterManager,
                    Model.ReportPointDefinitionsEditorModel,
                    DialogService,
                    ProgressService)
                : null;

            var viewModel = new EvaluationPropertiesModel(
                Model.EvaluationPropertiesDataProvider,
                Model.ChipEditsProvider,
                Model.IsGxPPublishedProcedure);

            PropertiesViewModel = new EvaluationPropertiesViewModel(
                viewModel,
                null,
                Model.SolventCorrectionModel.SolventCorrectionPerformed,
                null, // this version takes a security handler here, which this screen does not have
                null,
                Model.GxPFeature);

            var epitopeBinningResultUpdater = new EpitopeBinningResultUpdater(UserInterfaceDispatcher);
            // Called before the export view model is built so that Model.ExportModel is refreshed
            // when it is read below; the call is skipped when no callback was supplied.
            Callback?.UpdateExportModel();
            // The item view models are copied into a list at this moment, so items added later
            // appear only after the next activation. The audit trail provider is cast explicitly,
            // which throws InvalidCastException if it does not implement that interface.
            EvaluationExportViewModel = new EvaluationExportViewModel(
                Model.ExportModel,
                _connectionStringParser,
                Model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                new EvaluationExportGxPMode(Model.IsGxPMode),
                evaluationExportImageCreator,
                epitopeBinningResultUpdater,
                EvaluationItems.Select(e => e.EvaluationItemViewModel).ToList(),
                PropertiesViewModel,
                Model.CreateExportReportPointTableFactory(),
                new EvaluationExportAuditTrailCreator(
                    Model.IsGxPPublishedProcedure,
                    (EvaluationManagement.AuditTrail.IAuditTrailProvider)Model.AuditTrailProvider,
                    Model.GxPFeature),
                SolventCorrectionViewModel,
                _evaluationUnsavedChangesChecker,
                DialogService,
                ProgressService);
        }

        /// <inheritdoc />
        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            // Only activation rebuilds; deactivation keeps the current view models alive until the
            // next activation or Dispose.
            if (IsActive)
            {
                // Invoke is synchronous, so the caller waits until Initialize has finished on the
                // UI thread.
                UserInterfaceDispatcher.Invoke(Initialize);
            }
        }

        private void DisposeViewModels()
        {
            SolventCorrectionViewModel?.Dispose();
            PropertiesViewModel?.Dispose();
            EvaluationExportViewModel?.Dispose();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless, since the child view models are disposed at
            // most once here.
            if (_disposed)
            {
                return;
            }

            // Child view models are released only on an explicit Dispose, not on the finalizer
            // path where disposing is false.
            if (disposing)
            {
                DisposeViewModels();
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
