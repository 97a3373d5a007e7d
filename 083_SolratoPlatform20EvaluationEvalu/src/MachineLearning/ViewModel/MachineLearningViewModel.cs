/*
 * Connects a classifier model to the settings panel. It creates the settings view model and passes
 * itself as that view model's callback, forwarding most of those calls to an outer callback. Train
 * and Predict run the model's work on a thread-pool thread while a progress dialog is shown. The
 * dialog starts indeterminate and is then updated through the progress handler assigned in the
 * constructor. The dialog is closed in a finally block even when the work throws. Dispose disposes
 * the settings view model and detaches the handler.
 */
using System;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public sealed class MachineLearningViewModel : IMachineLearningSettingsCallback, IDisposable
    {
        private readonly ClassifierWithDataManagerModel _model;
        private readonly IProgressService _progressService;
        private readonly IDialogService _dialogService;
        private readonly IMachineLearningViewModelCallback _callback;
        private bool _isDisposed;

        public MachineLearningSettingsViewModel MachineLearningSettingsViewModel { get; }

        public MachineLearningViewModel(ClassifierWithDataManagerModel model, IProgressService progressService, IMachineLearningViewModelCallback callback, IDialogService dialogService, string title)
        {
            _model = model;
            _progressService = progressService;
            _dialogService = dialogService;
            _callback = callback;

            // Progress values reported by the model are sent straight to the progress service.
            _model.AssignProgressHandler(v => { _progressService.Update(v); });

            // Passing this as the callback sends the settings panel's Train and Predict calls back
            // into this class.
            MachineLearningSettingsViewModel = new MachineLearningSettingsViewModel(model.MachineLearningSettingsModel, this, dialogService, title);
        }

        public void UseMachineLearningChanged() => _callback.UseMachineLearningChanged();

        public bool MachineLearningAllowed => _callback.MachineLearningAllowed;

        public string MachineLearningDisallowedTooltip => _callback.MachineLearningDisallowedTooltip;

        public void ModelVersionChanged()
        {
            // Nothing to do but must be implemented
        }

        public void PredictionModelChanged()
        {
            // Nothing to do but must be implemented
        }

        public void UpdateDatabaseQueries()
        {
            MachineLearningSettingsViewModel.UpdateDatabaseQueries();
        }

        public async Task Train()
        {
            BusyMouseCursor.Show();

            _progressService.Show("Training", "Prediction model: " + MachineLearningSettingsViewModel.PredictionModelName);
            _progressService.UpdateIndeterminate();

            try
            {
                // Task.Run keeps training off the calling thread. The await then resumes on the
                // calling context before the version list is updated.
                await Task.Run(async () =>
                {
                    await _model.Train();
                });
                // Training adds a new version, so the version list is reloaded.
                MachineLearningSettingsViewModel.UpdateAvailableVersions();   // Same models could have been altered     
            }
            finally
            {
                _progressService.Close();
            }
            // The confirmation appears only when training completes, because an exception
            // propagates right after the finally block runs.
            _dialogService.ShowMessageBoxInfo("New version of Prediction model has been saved.");
        }

        public async Task<bool> Predict()
        {
            BusyMouseCursor.Show();

            _progressService.Show("Predicting", "Prediction model: " + MachineLearningSettingsViewModel.PredictionModelNameAndVersionText);
            _progressService.UpdateIndeterminate();

            try
            {
                var predictResults = await Task.Run(async () => await _model.Predict());

                // The outer callback is told about changes only when at least one object changed.
                if (predictResults.Changes.Map.Any())
                {
                    _callback.MachineLearningChanged(predictResults.Changes);
                }
                // A false result makes the settings view model show the "prediction not performed"
                // message.
                return predictResults.IsAllPredicted;                       
            }
            finally
            {
                _progressService.Close();
            }
        }

        public void UpdateAfterClassificationsChange() => MachineLearningSettingsViewModel.UpdateAfterClassificationsChange();

        public void Dispose()
        {
            // Repeated calls do nothing.
            if (_isDisposed)
            {
                return;
            }

            MachineLearningSettingsViewModel?.Dispose();
            // Clearing the handler stops the model from reporting into the progress service.
            _model.AssignProgressHandler(null);
            _isDisposed = true;
        }
    }
}
