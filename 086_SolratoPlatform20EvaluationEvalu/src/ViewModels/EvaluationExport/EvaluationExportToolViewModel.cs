/*
 * Hosts the spreadsheet export tool for an evaluation and rebuilds its export view model whenever
 * OnIsActiveChanged runs with the tool active. Activation runs Initialize through the UI
 * dispatcher. Initialize disposes the previous solvent correction, properties and export view
 * models and builds new ones from the current evaluation model. It then lets the callback refresh
 * the export model and assigns a new EvaluationExportViewModel, which receives the item view
 * models, image helpers, audit trail creator and services. Disposal releases those same child view
 * models once, guarded by a flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Export;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    internal class EvaluationExportToolViewModel : EvaluationToolViewModelBase
    {
        /// <summary>
        /// Backing field for the export view model; it is replaced on each activation, and
        /// Initialize disposes the previous instance first.
        /// </summary>
        private EvaluationExportViewModel _evaluationExportViewModel;
        private readonly ISecurityHandler _securityHandler;
        private readonly ConnectionStringParser _connectionStringParser;
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesChecker;
        /// <summary>
        /// Set once Dispose(bool) has run, so a second call returns without disposing the child
        /// view models again.
        /// </summary>
        private bool _disposed;
        private EvaluationModel Model { get; set; }
        private ICollection<EvaluationItemListItemViewModel> EvaluationItems { get; set; }
        private Dispatcher UserInterfaceDispatcher { get; set; }
        private IDialogService DialogService { get; set; }
        private IProgressService ProgressService { get; set; }
        private IEvaluationExportCallback Callback { get; set; }
        private SolventCorrectionViewModel SolventCorrectionViewModel { get; set; }
        private EvaluationPropertiesViewModel PropertiesViewModel { get; set; }

        public EvaluationExportViewModel EvaluationExportViewModel
        {
            get
            {
                return _evaluationExportViewModel;
            }
            private set
            {
                // Assigning the same instance returns early and raises no change notification.
                if (ReferenceEquals(value, _evaluationExportViewModel))
                {
                    return;
                }

                _evaluationExportViewModel = value;
                RaisePropertyChanged(() => EvaluationExportViewModel);
            }
        }

        public EvaluationExportToolViewModel(
            EvaluationModel model,
            System.Collections.ObjectModel.ObservableCollection<EvaluationItemListItemViewModel> evaluationItems,
            Dispatcher userInterfaceDispatcher,
            IDialogService dialogService,
            IProgressService progressService,
            IEvaluationExportCallback callback,
            ISecurityHandler securityHandler,
            ConnectionStringParser connectionStringParser,
            IGxPFeature gxPFeature,
            EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesChecker)
            : base("Export to spreadsheet", EvaluationItemType.Export, gxPFeature)
        {
            Model = model;
            EvaluationItems = evaluationItems;
            UserInterfaceDispatcher = userInterfaceDispatcher;
            DialogService = dialogService;
            ProgressService = progressService;
            Callback = callback;
            _securityHandler = securityHandler;
            _connectionStringParser = connectionStringParser;
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
        }

        /// <summary>
        /// Runs through the UI dispatcher from OnIsActiveChanged. It disposes the child view models
        /// from the last activation before creating replacements, so repeated activations do not
        /// leave old instances undisposed.
        /// </summary>
        private void Initialize()
        {
            DisposeViewModels();
            var exportImageCreator = new EvaluationExportImageCreator(UserInterfaceDispatcher);
            // A solvent correction view model exists only when the model has solvent corrections.
            // Otherwise null is stored, passed on to the export view model, and skipped by the
            // null-conditional call in DisposeViewModels.
            SolventCorrectionViewModel = Model.SolventCorrectionModel.HaveSolventCorrections
                ? SolventCorrectionViewModel.CreateForExport(Model.SolventCorrectionModel, Model.CurveFilterManager, Model.ReportPointDefinitionsEditorModel, DialogService, ProgressService)
                : null;
            var propertiesModel = new EvaluationPropertiesModel(Model.EvaluationPropertiesDataProvider, Model.ChipEditsProvider, Model.IsGxPPublishedProcedure);
            // Kept in a property so DisposeViewModels can release it on the next activation or on
            // disposal.
            PropertiesViewModel = new EvaluationPropertiesViewModel(propertiesModel, null, Model.SolventCorrectionModel.SolventCorrectionPerformed, _securityHandler, null, Model.GxPFeature);
            var epitopeBinningResultUpdater = new EpitopeBinningResultUpdater(UserInterfaceDispatcher);
            // Called before the export view model is built, so that view model receives
            // Model.ExportModel after the callback has updated it; a null callback is skipped.
            Callback?.UpdateExportModel();

            // The item list is a snapshot taken with ToList. Items added to the observable
            // collection later are not passed in until the next activation.
            this.EvaluationExportViewModel = new EvaluationExportViewModel(
                Model.ExportModel,
                _connectionStringParser,
                Model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                new EvaluationExportGxPMode(Model.IsGxPMode),
                exportImageCreator,
                epitopeBinningResultUpdater,
                EvaluationItems.Select(e => e.EvaluationItemViewModel).ToList(),
                PropertiesViewModel,
                Model.CreateExportReportPointTableFactory(),
                new EvaluationExportAuditTrailCreator(Model.IsGxPPublishedProcedure, Model.AuditTrailProvider, Model.GxPFeature),
                SolventCorrectionViewModel,
                _evaluationUnsavedChangesChecker,
                DialogService,
                ProgressService);
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            // Only activation rebuilds. Deactivation leaves the current view models in place until
            // the next activation or disposal.
            if (this.IsActive)
            {
                // Invoke is synchronous, so when it returns the new export view model is assigned
                // and its change notification has been raised.
                UserInterfaceDispatcher.Invoke(Initialize);
            }
        }

        /// <summary>
        /// The null-conditional calls cover the first activation, before anything exists, and the
        /// case where no solvent correction view model was created.
        /// </summary>
        private void DisposeViewModels()
        {
            SolventCorrectionViewModel?.Dispose();
            PropertiesViewModel?.Dispose();
            this.EvaluationExportViewModel?.Dispose();
        }

        /// <summary>
        /// Child view models are disposed only when disposing is true. The flag is set in both
        /// cases, so any later call is a no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                DisposeViewModels();
            }

            this._disposed = true;

            base.Dispose(disposing);
        }
    }
}
