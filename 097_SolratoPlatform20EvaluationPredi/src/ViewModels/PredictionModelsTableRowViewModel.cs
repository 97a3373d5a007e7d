/*
 * Represents one row of the prediction-models table. It wraps a result row model, formats that
 * model's fields for display, and holds an editable name. It builds the row's action list from the
 * model's read-only flag and the current service mode. Rename checks and stores the edited name,
 * then always resets the editable text from the model, even when it throws. Remove and
 * toggle-read-only call the data manager and then report to the callback, which the table forwards
 * to the editor so it can reload the list.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.Views;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public sealed class PredictionModelsTableRowViewModel : PropertyChangedNotifier, IPredictionModelsCustomSorterIndex, IRowWithIsReadOnlyProperty
    {
        private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
        private readonly IDialogService _dialogService;
        private readonly IPredictionModelsTableRowViewModelCallback _callback;
        private readonly ExportImportPredictionModelHandler _exportImportHandler;
        private string _name;

        public PredictionModelResultRowModel Model { get; }

        public string Name
        {
            get { return _name; }
            set
            {
                // Only leading whitespace is stripped while the user edits, and null stays null.
                // Trailing-space trimming and the 100-character cap happen in Rename.
                _name = value?.TrimStart();
                RaisePropertyChanged(() => Name);
            }
        }
        public string ApplicationType => PredictionModelTypeDisplayNames.GetDisplayName(Model.ApplicationType);
        public string VersionCreated => MachineLearningFormatter.FormatDate(Model.ModifiedDate);
        public string ModifiedBy => MachineLearningFormatter.FormatUserFullName(Model.ModifiedByUser);
        public string Version => Common.Formatting.Formatter.FormatInteger(Model.Version);
        public string ModelCreated => MachineLearningFormatter.FormatDate(Model.CreatedDate);
        public string CreatedBy => MachineLearningFormatter.FormatUserFullName(Model.CreatedByUser);
        public IEnumerable<ActionViewModel> Actions { get; private set; }
        /// <summary>
        /// This is the row's zero-based position within the loaded page, assigned by the table when
        /// it builds the rows.
        /// </summary>
        public int Index { get; }
        public bool IsReadOnly => Model.IsReadOnly;

        public PredictionModelsTableRowViewModel(
            IMachineLearningForPredictionModelsEditorDataManager dataManager,
            PredictionModelResultRowModel model,
            bool isServiceMode,
            IDialogService dialogService,
            Platform20.Common.Services.IProgressService progressService,
            int index,
            IPredictionModelsTableRowViewModelCallback callback)
        {
            _dataManager = dataManager;
            _callback = callback;
            _dialogService = dialogService;
            Model = model;
            Index = index;
            Name = model.Name;
            // The actions only wrap delegates here, so building them before the export handler
            // exists is fine; Export reads the handler only when invoked.
            CreateActions(isServiceMode);
            _exportImportHandler = new ExportImportPredictionModelHandler(dataManager, dialogService, progressService);
        }

        public void UpdateServiceMode(bool isServiceMode)
        {
            CreateActions(isServiceMode);
        }

        public void Rename()
        {
            // For example, "  Model A  " becomes "Model A", and a 120-character name is cut to its
            // first 100 characters.
            var name = Name.Trim();
            if (name.Length > 100)
            {
                name = name.Substring(0, 100);
            }
            // The comparison is ordinal and case-sensitive, so a case-only change such as "model
            // a" counts as a rename.
            if (string.Equals(name, Model.Name, StringComparison.Ordinal))
            {
                return;
            }
            try
            {
                // These checks throw, and the exceptions reach the caller after the finally block
                // has reset Name.
                if (string.IsNullOrWhiteSpace(name))
                {
                    throw new Common.Resources.Exceptions.InvalidItemNameException(name, "You must supply a name containing non-whitespace characters.");
                }
                if (_dataManager.IsPredictionModelNameNotUnique(name))
                {
                    throw new Common.Resources.Exceptions.DatabaseUpdateFailedNotUniqueNameException(new InvalidOperationException("Invalid name.")) {MessageFailed = "Name not unique:" + name, ItemFailed = "prediction model"};
                }
                // The database is renamed before the in-memory model. If the data manager throws,
                // Model keeps its old name.
                _dataManager.RenamePredictionModel(Model.Id, name);
                Model.Rename(name);
            }
            finally
            {
                // After a successful rename this shows the new stored name. After a failure it
                // shows the old name, discarding the rejected text.
                Name = Model.Name;
                RaisePropertyChanged(() => Name);
            }
        }

        private void CreateActions(bool isServiceMode)
        {
            var actions = new List<ActionViewModel>();
            // Export and Remove are hidden for a read-only model outside service mode. Otherwise
            // both are added, and their last argument is true only for a read-only model in
            // service mode. Service mode also adds the toggle action.
            var serviceMode = Model.IsReadOnly && isServiceMode;
            if (!Model.IsReadOnly || isServiceMode)
            {
                actions.AddRange(new[]
                {
                    new ActionViewModel("Export", ActionType.Export,
                        new DelegateCommand(Export), serviceMode),
                    new ActionViewModel("Remove", ActionType.Remove,
                        new DelegateCommand(Remove), serviceMode)
                });
            }
            if (isServiceMode)
            {
                actions.Add(new ActionViewModel("Toggle read-only (service mode)", ActionType.Default, new DelegateCommand(ToggleReadOnly), true));
            }
            // A new list is assigned and announced, so a service-mode change replaces the whole
            // action set the view shows.
            Actions = actions;
            RaisePropertyChanged(() => Actions);
        }

        /// <summary>
        /// Because the method is async void, the command returns as soon as the export starts and
        /// does not wait for it to finish.
        /// </summary>
        private async void Export()
        {
            await _exportImportHandler.Export(Model.Id, Model.Name);
        }

        private void Remove()
        {
            var message = $"Are you sure you want to remove the prediction model \"{Model.Name}\"?\n" +
                          "It will be removed permanently and will not be possible to recover.";
            var dialogResponse = _dialogService.ShowMessageBox(
                message, 
                new[]
                {
                    new Common.ViewModels.DialogCommandButtonViewModel("_Remove", DialogResponse.Remove, false, false),
                    new Common.ViewModels.DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, true)
                },
                DialogImage.Information);

            // Any response other than Remove, including Cancel, leaves the model untouched.
            if (dialogResponse != DialogResponse.Remove)
            {
                return;
            }

            Platform20.Common.Services.BusyMouseCursor.Show();
            _dataManager.Remove(Model.Id);
            // The callback runs only after the data manager has removed the model; the editor then
            // reloads the table.
            _callback.PredictionModelRemoved();
        }

        private void ToggleReadOnly()
        {
            Platform20.Common.Services.BusyMouseCursor.Show();
            _dataManager.ToggleReadOnly(Model.Id);
            // The row's actions depend on Model.IsReadOnly. The editor's reload rebuilds the rows
            // from fresh data, so the toggled flag shows up in the new rows.
            _callback.PredictionModelReadOnlyChanged();
        }
    }
}
