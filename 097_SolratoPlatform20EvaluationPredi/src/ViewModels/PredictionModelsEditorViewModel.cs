/*
 * Runs the prediction-models editor. It builds the models table, the versions table and the
 * add-model panel, and passes itself as the callback each of them reports to. Selecting a model
 * sends that model's id and name to the versions table. Add, remove, read-only and version-removal
 * events reload the models table, and a newly added model is reselected at version 1. Whenever the
 * selection changes, the information panel is rebuilt from the selected model row and version row.
 * Service-mode changes are pushed to every loaded row until the editor is disposed.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    
    public sealed class PredictionModelsEditorViewModel : EvaluationToolViewModelBase, IPredictionModelsTableViewModelCallback, IVersionsTableViewModelCallback, IAddPredictionModelViewModelCallback
    {
        private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
        private readonly IServiceModeManager _serviceModeManager;
        private InformationViewModel _informationViewModel;
        private bool _isDisposed;

        public PredictionModelsTableViewModel PredictionModelsTableViewModel { get; }

        public VersionsTableViewModel VersionsTableViewModel { get; }

        public InformationViewModel InformationViewModel
        {
            get { return _informationViewModel; }
            set
            {
                if (value == _informationViewModel)
                {
                    return;
                }
                _informationViewModel = value;
                RaisePropertyChanged(() => InformationViewModel);
            }
        }

        public AddPredictionModelViewModel AddPredictionModelViewModel { get; }

        
        public PredictionModelsEditorViewModel(                              
            IMachineLearningForPredictionModelsEditorDataManager dataManager,
            IGxPFeature gxPFeature, 
            Common.DialogService.IDialogService dialogService,
            IProgressService progressService,
            IServiceModeManager serviceModeManager) 
            : base("Prediction models", EvaluationItemType.PredictionModels, gxPFeature)
        {
            _dataManager = dataManager;
            _serviceModeManager = serviceModeManager;
            // This handler is removed in Dispose. Without that, the service-mode manager would
            // keep calling into the row view models of a disposed editor.
            _serviceModeManager.ServiceModeChanged += ServiceModeManagerOnServiceModeChanged;
            PredictionModelsTableViewModel = new PredictionModelsTableViewModel(
                dataManager, 
                dialogService,
                progressService,
                serviceModeManager,
                this);
            VersionsTableViewModel = new VersionsTableViewModel(dataManager, dialogService, this);
            AddPredictionModelViewModel = new AddPredictionModelViewModel(dataManager, dialogService, this);
            // This must run after all three child view models exist, because it reads both tables'
            // SelectedRow. No rows have been selected yet, so both models reach the information
            // panel as null.
            UpdateInformationViewModel();
        }

        void IPredictionModelsTableViewModelCallback.SelectedPredictionModelChanged()
        {
            BusyMouseCursor.Show();
            var model = PredictionModelsTableViewModel.SelectedRow?.Model;
            // With no selected row, Guid.Empty and an empty name go to the versions table. The
            // information panel is rebuilt afterwards so that it reads the versions table after it
            // has been reassigned.
            VersionsTableViewModel.AssignPredictionModel(model?.Id ?? Guid.Empty, model?.Name ?? string.Empty);
            UpdateInformationViewModel();
        }

        void IPredictionModelsTableViewModelCallback.AddPredictionModelClicked()
        {
            BusyMouseCursor.Show();
            // Guid.Empty marks a missing model selection and -1 a missing version selection. The
            // add panel is updated before it is made active, so it opens with the current choice.
            AddPredictionModelViewModel.Update(PredictionModelsTableViewModel.SelectedRow?.Model.Id ?? Guid.Empty, VersionsTableViewModel.SelectedRow?.Model.Version ?? -1);
            AddPredictionModelViewModel.IsAddPredictionModelActive = true;
        }

        
        /// <summary>
        /// Refresh rebuilds the pagination panel, so the list always reloads from the first page.
        /// </summary>
        public void UpdateDatabaseQueries()
        {
            PredictionModelsTableViewModel.Refresh();
        }

        void IPredictionModelsTableViewModelCallback.PredictionModelRemoved()
        {
            PredictionModelsTableViewModel.Refresh();
        }

        void IPredictionModelsTableViewModelCallback.PredictionModelReadOnlyChanged()
        {
            PredictionModelsTableViewModel.Refresh();
        }

        void IVersionsTableViewModelCallback.SelectedVersionChanged()
        {
            UpdateInformationViewModel();
        }

        void IVersionsTableViewModelCallback.VersionRemoved()
        {
            PredictionModelsTableViewModel.Refresh();
        }

        void IAddPredictionModelViewModelCallback.PredictionModelAdded(Guid addedPredictionModelId)
        {
            PredictionModelsTableViewModel.Refresh();
            // Refresh reloads only the first page in the current sort order. If the new model is
            // not on that page, the lookups find nothing and the selections become null.
            TrySelectPredictionModelAndVersion(addedPredictionModelId, 1);
        }

        private void TrySelectPredictionModelAndVersion(Guid predictionModelId, int versionNumber)
        {
            // The model row is set first because its change callback assigns the model to the
            // versions table, and the next line searches that table's rows.
            PredictionModelsTableViewModel.SelectedRow = PredictionModelsTableViewModel.Rows.FirstOrDefault(r => r.Model.Id == predictionModelId);
            VersionsTableViewModel.SelectedRow = VersionsTableViewModel.Rows.FirstOrDefault(r => r.Model.PredictionModelId == predictionModelId && r.Model.Version == versionNumber);
        }

        private void UpdateInformationViewModel()
        {
            InformationViewModel = new InformationViewModel(_dataManager, PredictionModelsTableViewModel.SelectedRow?.Model, VersionsTableViewModel.SelectedRow?.Model);
        }

        private void ServiceModeManagerOnServiceModeChanged(object sender, EventArgs e)
        {
            foreach (var row in PredictionModelsTableViewModel.Rows)
            {
                row.UpdateServiceMode(_serviceModeManager.IsServiceMode);
            }
        }

        /// <summary>
        /// The _isDisposed guard makes a second call do nothing, so the children are disposed once
        /// and the handler is removed once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            AddPredictionModelViewModel.Dispose();
            PredictionModelsTableViewModel.Dispose();
            VersionsTableViewModel.Dispose();
            _serviceModeManager.ServiceModeChanged -= ServiceModeManagerOnServiceModeChanged;

            _isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
