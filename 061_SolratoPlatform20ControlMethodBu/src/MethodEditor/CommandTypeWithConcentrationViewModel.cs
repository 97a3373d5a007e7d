/*
 * Wraps one command type's concentration-unit setting for editing. The model's unit is mapped onto
 * one of the shared unit entries. Edits reach the model only through UpdateModel, and
 * UpdateViewModel reloads the selection from it. Changes made through the property notify the
 * owning Callback, while SetSelectedConcentrationUnit lets a bulk editor set the unit without
 * calling back.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class CommandTypeWithConcentrationViewModel : PropertyChangedNotifier
	{
		private ConcentrationUnitTypeViewModel _selectedConcentrationUnit;
		public CommandTypeWithConcentrationViewModel(ConcentrationUnitSetting concentrationUnitSetting, IList<ConcentrationUnitTypeViewModel> concentrationUnitTypes, bool isGxPMode, bool isGxPPublished)
		{
			Model = concentrationUnitSetting;
			ConcentrationUnitTypes = concentrationUnitTypes;
			IsGxPMode = isGxPMode;
			IsGxPPublished = isGxPPublished;
			// First throws if no entry in the list has the model's unit. Callback is still null
			// here, so this first selection notifies no owner.
			SelectedConcentrationUnit = ConcentrationUnitTypes.First(x => x.ConcentrationUnitType == Model.ConcentrationUnitType);
		}

		public IList<ConcentrationUnitTypeViewModel> ConcentrationUnitTypes { get; }

		public bool IsGxPMode { get; }
		public bool IsGxPPublished { get; }

		public ICommandTypeWithConcentrationViewModelCallback Callback { get; set; }

		public string Name => BaseCommand.TypeToString(Model.CommandType);

		public ConcentrationUnitSetting Model { get; set; }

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
				// Runs only on a real change, so reassigning the same entry does not call back.
				Callback?.ConcentrationUnitChanged();
			}
		}

		public void UpdateModel()
		{
			Model.ConcentrationUnitType = SelectedConcentrationUnit.ConcentrationUnitType;
		}

		public void UpdateViewModel()
		{
			SelectedConcentrationUnit = ConcentrationUnitTypes.First(x => x.ConcentrationUnitType == Model.ConcentrationUnitType);
		}

		public void SetSelectedConcentrationUnit(Solrato.Platform20.Common.Positioning.ConcentrationUnit selectedConcentrationUnit)
		{
			foreach (var unit in ConcentrationUnitTypes)
			{
				if (unit.ConcentrationUnitType == selectedConcentrationUnit)
				{
					// Writes the field, not the property, so the owner is not called back once per
					// command. When no entry matches, the old selection stays but a change is
					// still raised.
					_selectedConcentrationUnit = unit;
					break;
				}
			}
			RaisePropertyChanged(() => SelectedConcentrationUnit);
		}
	}
}
