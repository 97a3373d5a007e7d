/*
 * Shows the machine learning settings panel, backed by a settings model that holds the current
 * choices and a callback that carries out training and prediction. The constructor loads the
 * available prediction models. Choosing a model rebuilds the version list and resets the version
 * to -1, which means latest. Nearly every change writes to the model, then raises change
 * notification for all properties and refreshes the title. Training is enabled only after
 * classifications change. It is disabled again after training, after prediction and after a model
 * change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public class MachineLearningSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly MachineLearningSettingsModel _model;
        private readonly IMachineLearningSettingsCallback _callback;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// The constructor's title is kept so each call to UpdateTitle adds a single status suffix
        /// to it, and suffixes never pile up.
        /// </summary>
        private readonly string _originalTitle;

        public ObservableCollection<PredictionModelSettingViewModel> AvailablePredictionModels { get; } = new ObservableCollection<PredictionModelSettingViewModel>();

        public ObservableCollection<ModelVersionSettingViewModel> AvailableModelVersions { get; set; } = new ObservableCollection<ModelVersionSettingViewModel>();

        public MachineLearningSettingsViewModel(MachineLearningSettingsModel model, IMachineLearningSettingsCallback callback, IDialogService dialogService, string title)
            : base(title)
        {
            _model = model;
            _callback = callback;
            _dialogService = dialogService;
            _originalTitle = title;

            // If the stored model ID is not among the loaded models, this selects the first model
            // through the PredictionModelId setter, or Guid.Empty when there are none, and that
            // setter already calls the callback during construction.
            UpdateDatabaseQueries();
        }

        public void UpdateTitle()
        {
            // For example, a title of "Prediction" with machine learning on becomes "Prediction:
            // Active".
            Title = UseMachineLearning ? _originalTitle + ": Active" : _originalTitle + ": None";
        }

        public bool UseMachineLearning
        {
            get => _model.UseMachineLearning;
            // Routing through MachineLearningMode makes both setters share the unchanged-value
            // check and the callback.
            set => MachineLearningMode = GetMachineLearningMode(value);
        }

        private UseMachineLearningMode GetMachineLearningMode(bool mode) =>
            mode ? UseMachineLearningMode.Yes : UseMachineLearningMode.No;

        public UseMachineLearningMode MachineLearningMode
        {
            get => GetMachineLearningMode(UseMachineLearning);
            set
            {
                // Setting the current value returns at once, with no busy cursor, notification or
                // callback.
                if (GetMachineLearningMode(UseMachineLearning) == value)
                {
                    return;
                }

                BusyMouseCursor.Show();
                // Convert.ToBoolean uses the enum's underlying value, so zero becomes false and
                // any other value becomes true.
                _model.UseMachineLearning = Convert.ToBoolean(value);
                UpdateProperties();
                _callback?.UseMachineLearningChanged();
            }
        }

        public int ModelVersion
        {
            get => _model.ModelVersion;
            // There is no unchanged-value check, so every assignment notifies the UI and calls the
            // callback, including the -1 set when the model changes.
            set
            {
                BusyMouseCursor.Show();
                _model.ModelVersion = value;
                RaisePropertyChanged(() => PredictionModelVersionToolTip);
                _callback?.ModelVersionChanged();
                UpdateProperties();
            }
        }

        public Guid PredictionModelId
        {
            get => _model.PredictionModelId;
            set
            {
                BusyMouseCursor.Show();
                _model.PredictionModelId = value;
                // The name is looked up in the current list and becomes null when the ID is not
                // there, for example Guid.Empty when the list is empty.
                _model.PredictionModelName = AvailablePredictionModels.FirstOrDefault(vm => vm.Value == _model.PredictionModelId)?.Name;
                RaisePropertyChanged(() => PredictionModelToolTip);
                // The version list must be rebuilt for the new model before version -1 is
                // selected, so the version tooltip resolves against the new list.
                UpdateAvailableVersions();
                ModelVersion = -1;
                _callback?.PredictionModelChanged();
                SetTrainAllowed(false);
            }
        }

        public string PredictionModelNameAndVersionText => PredictionModelName + ModelVersionText;

        public string PredictionModelName => _model.PredictionModelName;

        private string ModelVersionText
        {
            get
            {
                // -1 gives " (Latest version)", 5 gives " (Version 5)" and 0 gives no suffix.
                if (_model.ModelVersion < 0)
                    return " (Latest version)";
                if (_model.ModelVersion > 0)
                    return " (Version " + _model.ModelVersion.ToString(CultureInfo.CurrentCulture) + ")";
                return string.Empty;
            }
        }

        public void UpdateAvailableVersions()
        {
            BusyMouseCursor.Show();
            // Versions are sorted newest first, so the first entry is the latest. The "Latest"
            // entry below copies its date, user and comment.
            var models = _model.GetPredictionModelVersionsInfo().OrderByDescending(v => v.Version).ToList();

            AvailableModelVersions.Clear();
            var latestModel = models.FirstOrDefault();

            // The "Latest" entry always comes first with value -1. When there are no versions it
            // uses DateTimeOffset.MinValue and an empty user.
            AvailableModelVersions.Add(new ModelVersionSettingViewModel("Latest", -1,
                latestModel?.CreatedDate ?? DateTimeOffset.MinValue,
                latestModel?.CreatedByUser ?? string.Empty,
                latestModel?.Comment
            ));

            foreach (var m in models)
            {
                var name = m.Version.ToString(CultureInfo.CurrentCulture);
                AvailableModelVersions.Add(new ModelVersionSettingViewModel(name, m.Version, m.CreatedDate, m.CreatedByUser, m.Comment));
            }

            UpdateProperties();
        }

        public void UpdateDatabaseQueries()
        {
            BusyMouseCursor.Show();
            var allModels = _model.GetPredictionModelsInfo();

            AvailablePredictionModels.Clear();

            for (var i = 0; i < allModels.Count; i++)
            {
                AvailablePredictionModels.Add(new PredictionModelSettingViewModel(allModels[i].Name, allModels[i].Id, allModels[i].Description));
            }

            // When the current model is missing, the setter rebuilds the versions itself, so the
            // method returns there. Otherwise the versions are rebuilt explicitly.
            var usedValueExists = AvailablePredictionModels.Select(a => a.Value).Contains(PredictionModelId);
            if (!usedValueExists)
            {
                PredictionModelId = AvailablePredictionModels.FirstOrDefault()?.Value ?? Guid.Empty;
                return;
            }

            UpdateAvailableVersions();
        }

        public bool MachineLearningActive => UseMachineLearning;

        public bool MachineLearningAllowed => _callback?.MachineLearningAllowed ?? false;

        public string MachineLearningDisallowedTooltip => _callback?.MachineLearningDisallowedTooltip ?? string.Empty;

        public string WhyDisabledTooltip => "Classification or acceptance state must change to be able to train new model version";

        public string TrainingTooltip
        {
            get
            {
                // The checks run in order. When machine learning is off but the latest version is
                // selected, the general "why disabled" text is shown.
                if (IsTrainingPossible)
                {
                    return
                       "A new version of the prediction model will be trained and saved. All changes will be included in the new model version";
                }
                if (!_model.IsLatestModelVersionSelected)
                {
                    return "Latest model version must be selected when training. If older version is wanted, create a new prediction model in model management";
                }
                return WhyDisabledTooltip;
            }
        }

        /// <summary>
        /// All three conditions must hold: machine learning active, training allowed after a
        /// classification change, and version -1 selected.
        /// </summary>
        public bool IsTrainingPossible => MachineLearningActive && _model.TrainAllowed && _model.IsLatestModelVersionSelected;

        public void UpdateAfterClassificationsChange()
        {
            // Marking the data as changed makes a later Predict ask before overwriting
            // classifications.
            _model.UserClassificationDataChanged = true;
            SetTrainAllowed(true);
        }

        private void SetTrainAllowed(bool trainAllowed)
        {
            _model.TrainAllowed = trainAllowed;
            UpdateProperties();
        }

        public string PredictionModelToolTip => AvailablePredictionModels.FirstOrDefault(p => p.Value == PredictionModelId)?.ToolTip;

        public string PredictionModelVersionToolTip => AvailableModelVersions.FirstOrDefault(v => v.Value == ModelVersion)?.ToolTip;

        /// <summary>
        /// Each read creates a new command instance.
        /// </summary>
        public ICommand TrainCommand => new DelegateCommand(Train);

        public async void Train()
        {
            if (_callback != null)
            {
                await _callback.Train();
            }

            // Training is disabled once the awaited call finishes, even when there is no callback.
            SetTrainAllowed(false);
        }

        public void UpdateProperties()
        {
            // Every bound property is refreshed, not only the one that changed, and the title
            // suffix is then recomputed.
            RaiseAllPropertiesChanged();
            UpdateTitle();
        }

        public ICommand PredictCommand => new DelegateCommand(Predict);

        public async void Predict()
        {
            if (!ContinueToPredict())
            {
                return;
            }

            if (_callback != null)
            {
                var predictionPerformed = await _callback.Predict();
                // After a prediction the changed flag and training are reset, whether or not every
                // compound was predicted.
                _model.UserClassificationDataChanged = false;
                SetTrainAllowed(false);

                if (!predictionPerformed)
                {
                    new PredictionNotPerformedMessage(_dialogService).ShowMessageBox();
                }
            }
        }

        /// <summary>
        /// Returns true at once when classifications have not changed. Otherwise it asks the user,
        /// and only a No response, which the Cancel button gives, stops the prediction.
        /// </summary>
        private bool ContinueToPredict() =>
             !(_model.UserClassificationDataChanged && _dialogService.ShowMessageBox(
                    "Classifications data will be overwritten by predict, continue?",
                    new[]
                    {
                        new DialogCommandButtonViewModel("_Predict", DialogResponse.Yes),
                        new DialogCommandButtonViewModel("_Cancel", DialogResponse.No, true, true)
                    },
                    DialogImage.Warning) == DialogResponse.No);
        /// <summary>
        /// Prediction depends only on machine learning being active.
        /// </summary>
        public bool IsPredictPossible => MachineLearningActive;

        public string PredictTooltip => !IsPredictPossible
            ? "Predict has already been done or machine learning not enabled"
            : "Predict classifications (All in current item)";
    }
}
