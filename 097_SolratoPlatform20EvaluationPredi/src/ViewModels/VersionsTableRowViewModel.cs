/*
 * Represents one row of the versions table. It shows a version's number, creator and creation date
 * formatted for display, and can offer a Remove action. Remove asks the user to confirm, deletes
 * that model version through the data manager, and only then tells the owning table through the
 * callback.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.Views;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public sealed class VersionsTableRowViewModel : PropertyChangedNotifier, IPredictionModelsCustomSorterIndex
	{
		private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
		private readonly string _predictionModelName;
		private readonly IDialogService _dialogService;
		private readonly IVersionsTableRowViewModelCallback _callback;

		public PredictionModelVersionResultRowModel Model { get; }
		public string Version => Formatter.FormatInteger(Model.Version);
		public string CreatedBy => MachineLearningFormatter.FormatUserFullName(Model.CreatedByUser);
		public string DateCreated => MachineLearningFormatter.FormatDate(Model.CreatedDate);
		public IEnumerable<ActionViewModel> Actions { get; }
		/// <summary>
		/// Position of the row within the page it was built for, as assigned by the table; it
		/// satisfies the sorter index interface.
		/// </summary>
		public int Index { get; }

		public VersionsTableRowViewModel(IMachineLearningForPredictionModelsEditorDataManager dataManager,
			string predictionModelName, PredictionModelVersionResultRowModel model, bool allowRemove, int index, IDialogService dialogService,
			IVersionsTableRowViewModelCallback callback)
		{
			_dataManager = dataManager;
			_predictionModelName = predictionModelName;
			Model = model;
			_dialogService = dialogService;
			_callback = callback;
			// When removal is not allowed, Actions is null rather than an empty list, so the row
			// offers no action at all.
			Actions = allowRemove ? new[] { new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(Remove)) } : null;
			Index = index;
		}

		private void Remove()
		{
			var title = "Are you sure you want to remove the prediction model \"" + _predictionModelName + "\" version " +
									Formatter.FormatInteger(Model.Version) +
									"?\nIt will be removed permanently and will not be possible to recover.";
			var dialogResponse = _dialogService.ShowMessageBox(title, new[] {
				new DialogCommandButtonViewModel("_Remove", DialogResponse.Yes, false),
				new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, true) },
				DialogImage.Warning);
			// Any response other than Yes leaves the version untouched and raises no callback.
			if (dialogResponse != DialogResponse.Yes)
				return;

			// The busy cursor is shown before the synchronous removal call. The callback runs only
			// after the data manager call returns.
			BusyMouseCursor.Show();
			_dataManager.Remove(Model.PredictionModelId, Model.Version);

			_callback.VersionRemoved();
		}
	}
}
