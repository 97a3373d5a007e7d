/*
 * Drives a form that creates a new prediction model from an existing model and one of its
 * versions. Update clears the name and description, reloads the model list from the data manager,
 * and selects the requested model and version. Picking another model reloads that model's
 * versions, newest first. The add command is enabled only while validation reports no errors and
 * both a model and a version are selected. Adding checks that the name is unique, asks the data
 * manager to add the model, closes the form by clearing IsAddPredictionModelActive, and passes the
 * new model's id to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public sealed class AddPredictionModelViewModel : ValidationBase
    {
        /// <summary>
        /// Limit handed to the ValidationString that checks Name.
        /// </summary>
        public static int MaxNameLength => 100;

        /// <summary>
        /// Limit handed to the ValidationString that checks Description, which is built with an
        /// extra leading true argument.
        /// </summary>
        public static int MaxDescriptionLength => 300;

        private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
        private readonly IDialogService _dialogService;
        private readonly IAddPredictionModelViewModelCallback _callback;

        /// <summary>
        /// _name backs the text shown in the view, while _modelName is set through the setter's
        /// callback and is the value AddPredictionModel checks for uniqueness and sends to the data
        /// manager.
        /// </summary>
        private string _name;
        private string _modelName;
        private bool _isNameFocused;

        private string _description;
        private string _modelDescription;

        private IReadOnlyList<PredictionModelNameViewModel> _predictionModelRows;
        private PredictionModelNameViewModel _selectedPredictionModelRow;
        private IReadOnlyList<VersionViewModel> _versionModelRows;
        private VersionViewModel _selectedVersionModelRow;

        public string Name
        {
            get { return _name; }
            set
            {
                // The callback copies the value into _modelName, and the validator limits the name
                // to MaxNameLength characters.
                SetViewModelStringProperty(value, out _name, () => Name,
                                           v => _modelName = v,
                                           v => new ValidationString(MaxNameLength).Validate(v), true, false);

                // Re-queried after every edit because CanAddPredictionModel depends on HasErrors.
                AddPredictionModelCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set to true after the duplicate-name warning so the view can move focus back to the name
        /// field; assigning the current value again raises nothing.
        /// </summary>
        public bool IsNameFocused
        {
            get { return _isNameFocused; }
            set
            {
                if (Equals(value, _isNameFocused))
                    return;

                _isNameFocused = value;
                RaisePropertyChanged(() => IsNameFocused);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                SetViewModelStringProperty(value, out _description, () => Description,
                                           v => _modelDescription = value,
                                           v => new ValidationString(true, MaxDescriptionLength).Validate(v), true, false);
            }
        }

        public IReadOnlyList<PredictionModelNameViewModel> PredictionModelRows
        {
            get { return _predictionModelRows; }
            private set
            {
                if (ReferenceEquals(value, _predictionModelRows))
                    return;

                _predictionModelRows = value;
                RaisePropertyChanged(() => PredictionModelRows);
            }
        }

        public PredictionModelNameViewModel SelectedPredictionModelRow
        {
            get { return _selectedPredictionModelRow; }
            set
            {
                if (ReferenceEquals(value, _selectedPredictionModelRow))
                    return;

                // The busy cursor covers the version reload, which calls the data manager.
                BusyMouseCursor.Show();

                _selectedPredictionModelRow = value;

                // A cleared selection maps to Guid.Empty, which empties the version list; -1 asks
                // UpdateVersions to select the newest version.
                UpdateVersions(_selectedPredictionModelRow?.PredictionModelId ?? Guid.Empty, -1);

                RaisePropertyChanged(() => SelectedPredictionModelRow);

                // The tooltip is derived from the selection, so it must be raised alongside it.
                RaisePropertyChanged(() => PredictionModelToolTip);

                AddPredictionModelCommand.RaiseCanExecuteChanged();
            }
        }

        public IReadOnlyList<VersionViewModel> VersionModelRows
        {
            get { return _versionModelRows; }
            private set
            {
                if (ReferenceEquals(value, _versionModelRows))
                    return;

                _versionModelRows = value;
                RaisePropertyChanged(() => VersionModelRows);
            }
        }

        public VersionViewModel SelectedVersionModelRow
        {
            get { return _selectedVersionModelRow; }
            set
            {
                if (ReferenceEquals(value, _selectedVersionModelRow))
                    return;

                _selectedVersionModelRow = value;
                RaisePropertyChanged(() => SelectedVersionModelRow);

                RaisePropertyChanged(() => PredictionModelVersionToolTip);

                // A version change can enable or disable adding, since CanAddPredictionModel needs
                // a non-null version.
                AddPredictionModelCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand AddPredictionModelCommand { get; }
        public DelegateCommand CancelAddPredictionModelCommand { get; }

        private bool _isAddPredictionModelActive;
        public bool IsAddPredictionModelActive
        {
            get { return _isAddPredictionModelActive; }
            set
            {
                if (Equals(value, _isAddPredictionModelActive))
                    return;

                _isAddPredictionModelActive = value;
                RaisePropertyChanged(() => IsAddPredictionModelActive);
            }
        }

        public AddPredictionModelViewModel(IMachineLearningForPredictionModelsEditorDataManager dataManager,
                                           IDialogService dialogService,
                                           IAddPredictionModelViewModelCallback callback)
        {
            _dataManager = dataManager;
            _dialogService = dialogService;
            _callback = callback;

            // CanAddPredictionModel is the enable predicate; the Name and selection setters call
            // RaiseCanExecuteChanged so the view re-reads it.
            AddPredictionModelCommand = new DelegateCommand(AddPredictionModel, CanAddPredictionModel);
            CancelAddPredictionModelCommand = new DelegateCommand(CancelAddPredictionModel);
        }

        /// <summary>
        /// Assigning empty strings also runs their validators, so a reused form starts without the
        /// previous input. Example: Update(id, 3) selects version 3 if it exists, while Update(id,
        /// 0) selects the newest.
        /// </summary>
        public void Update(Guid selectedPredictionModelId, int selectedVersion)
        {
            Name = string.Empty;
            Description = string.Empty;
            UpdatePredictionModels(selectedPredictionModelId);
            UpdateVersions(selectedPredictionModelId, selectedVersion);
        }

        private void UpdatePredictionModels(Guid selectedPredictionModelId)
        {
            var addableModels = _dataManager.GetPredictionModelsInfo();
            PredictionModelRows = addableModels.Select(p => new PredictionModelNameViewModel(p.Id, p.Name, p.Description)).ToArray();
            // Writes the field instead of the property so the setter's reload with -1 does not
            // run, because that reload would override selectedVersion; Update loads the versions
            // right after this. An id not in the list leaves the selection null.
            _selectedPredictionModelRow = PredictionModelRows.FirstOrDefault(r => r.PredictionModelId == selectedPredictionModelId);
            RaisePropertyChanged(() => SelectedPredictionModelRow);
        }

        private void UpdateVersions(Guid selectedPredictionModelId, int selectedVersion)
        {
            // With no model there are no versions, and a null version keeps the add command
            // disabled.
            if (selectedPredictionModelId == Guid.Empty)
            {
                VersionModelRows = Array.Empty<VersionViewModel>();
                SelectedVersionModelRow = null;
                return;
            }

            var versions = _dataManager.GetPredictionModelVersionsInfo(selectedPredictionModelId);
            // The descending order makes FirstOrDefault the highest version. Example: versions 1,
            // 2 and 5 become rows 5, 2 and 1. selectedVersion 0 picks 5, 2 picks 2, and 4 picks
            // null.
            VersionModelRows = versions.OrderByDescending(v => v.Version)
                                       .Select(v => new VersionViewModel(selectedPredictionModelId, v.Version, v.CreatedDate, v.CreatedByUser, v.Comment)).ToArray();

            if (selectedVersion < 1)
            {
                SelectedVersionModelRow = VersionModelRows.FirstOrDefault();
                return;
            }

            SelectedVersionModelRow = VersionModelRows.FirstOrDefault(r => r.VersionNumber == selectedVersion);
        }

        private void AddPredictionModel()
        {
            // On a duplicate name the form stays open and focus returns to the name so the user
            // can change it.
            if (_dataManager.IsPredictionModelNameNotUnique(_modelName))
            {
                _dialogService.ShowMessageBoxWarning($"Prediction model name \"{_modelName}\" already exists.\nChoose another name.");
                IsNameFocused = true;
                return;
            }

            // CanAddPredictionModel requires both selections to be non-null before the command is
            // enabled.
            var newModelId = _dataManager.AddPredictionModel(SelectedPredictionModelRow.PredictionModelId,
                                                             SelectedVersionModelRow.VersionNumber,
                                                             _modelName, _modelDescription);

            // The form is closed before the callback is told about the new model.
            CancelAddPredictionModel();

            _callback.PredictionModelAdded(newModelId);
        }

        public bool CanAddPredictionModel()
        {
            return !HasErrors && SelectedPredictionModelRow != null && SelectedVersionModelRow != null;
        }

        private void CancelAddPredictionModel()
        {
            IsAddPredictionModelActive = false;
        }

        /// <summary>
        /// Null when nothing is selected, so the view shows no tooltip.
        /// </summary>
        public string PredictionModelToolTip => SelectedPredictionModelRow?.ToolTip;

        public string PredictionModelVersionToolTip => SelectedVersionModelRow?.ToolTip;
    }
}
