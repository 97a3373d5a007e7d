/*
 * Edits the concentration units of several command types at once, plus one shared unit that sets
 * them all. It registers itself as each row's callback, so a row change recomputes the shared
 * unit, which is null while the rows disagree. Choosing a shared unit pushes it to every row
 * without further callbacks. Rows write to their models only when UpdateModel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class EditConcentrationUnitsViewModel : PropertyChangedNotifier, ICommandTypeWithConcentrationViewModelCallback
	{
		private readonly IEditConcentrationUnitsViewModelCallback _callback;
		private ConcentrationUnitTypeViewModel _selectedConcentrationUnit;

		public EditConcentrationUnitsViewModel(List<CommandTypeWithConcentrationViewModel> commandTypeWithConcentrationViewModels, IList<ConcentrationUnitTypeViewModel> concentrationUnitTypes, bool isGxPMode, bool isGxPPublished,
			IEditConcentrationUnitsViewModelCallback callback)
		{
			_callback = callback;
			CommandTypeWithConcentrationViewModels = commandTypeWithConcentrationViewModels;
			ConcentrationUnitTypes = concentrationUnitTypes;
			IsGxPMode = isGxPMode;
			IsGxPPublished = isGxPPublished;
			ApplyAndCloseCommand = new DelegateCommand(ApplyAndClose);
			CloseCommand = new DelegateCommand(_callback.ConcentrationUnitsEditingClose);
			foreach (var commandTypeWithConcentrationViewModel in CommandTypeWithConcentrationViewModels)
			{
				// From here on, each row selection change reaches ConcentrationUnitChanged.
				commandTypeWithConcentrationViewModel.Callback = this;
			}
		}

		public IList<ConcentrationUnitTypeViewModel> ConcentrationUnitTypes { get; }

		public ConcentrationUnitTypeViewModel SelectedConcentrationUnit
		{
			get => _selectedConcentrationUnit;
			set
			{
				if (ReferenceEquals(_selectedConcentrationUnit, value))
				{
					return;
				}
				_selectedConcentrationUnit = value;
				RaisePropertyChanged(() => SelectedConcentrationUnit);
				// Null marks mixed units, so the rows keep their own selections.
				if (_selectedConcentrationUnit == null)
				{
					return;
				}

				foreach (var commandTypeWithConcentrationViewModel in CommandTypeWithConcentrationViewModels)
				{
					// Uses the silent setter, so the rows do not call ConcentrationUnitChanged
					// back for each update.
					commandTypeWithConcentrationViewModel.SetSelectedConcentrationUnit(_selectedConcentrationUnit.ConcentrationUnitType);
				}
			}
		}

		public bool IsGxPPublished { get; }
		public bool IsGxPMode { get; }

		public ICommand ApplyAndCloseCommand { get; }

		public ICommand CloseCommand { get; }

		public List<CommandTypeWithConcentrationViewModel> CommandTypeWithConcentrationViewModels { get; }

		private void ApplyAndClose()
		{
			// Apply runs before close, so the owner handles the edited values before closing.
			_callback.ConcentrationUnitsEditingApply();
			_callback.ConcentrationUnitsEditingClose();
		}

		public void UpdateModel()
		{
			foreach (var commandTypeWithConcentrationViewModel in CommandTypeWithConcentrationViewModels)
			{
				commandTypeWithConcentrationViewModel.UpdateModel();
			}
		}

		public void UpdateViewModel()
		{
			foreach (var commandTypeWithConcentrationViewModel in CommandTypeWithConcentrationViewModels)
			{
				commandTypeWithConcentrationViewModel.UpdateViewModel();
			}
			// Recomputed explicitly because rows whose selection did not change raise no callback.
			ConcentrationUnitChanged();
		}

		public void ConcentrationUnitChanged()
		{
			// With no rows the shared selection is left unchanged.
			if (CommandTypeWithConcentrationViewModels.Count < 1)
			{
				return;
			}
			var selectedConcentrationUnit = CommandTypeWithConcentrationViewModels[0].SelectedConcentrationUnit.ConcentrationUnitType;
			foreach (var commandTypeWithConcentrationViewModel in CommandTypeWithConcentrationViewModels)
			{
				if (commandTypeWithConcentrationViewModel.SelectedConcentrationUnit.ConcentrationUnitType == selectedConcentrationUnit)
				{
					continue;
				}
				// Example: rows with units A, A, B reach the third row and clear the shared unit.
				SelectedConcentrationUnit = null;
				return;
			}
			// All rows agree, so this selects the list entry with that unit, or keeps the old
			// selection if none matches. Setting it also pushes the unit back to rows that already
			// hold it.
			foreach (var unit in ConcentrationUnitTypes)
			{
				if (unit.ConcentrationUnitType == selectedConcentrationUnit)
				{
					SelectedConcentrationUnit = unit;
					break;
				}
			}
		}
	}
}
