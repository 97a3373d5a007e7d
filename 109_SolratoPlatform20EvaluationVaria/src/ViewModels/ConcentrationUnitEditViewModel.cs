/*
 * Presents one ConcentrationUnitEditModel to a view. The run number and injection display name
 * come from the model, and the lock state comes from the GxP feature. Setting
 * SelectedConcentrationUnit writes through to the model, which marks it dirty and notifies its
 * callback, then raises PropertyChanged.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	public class ConcentrationUnitEditViewModel : PropertyChangedNotifier
	{
		private readonly ConcentrationUnitEditModel _model;
		[NotNull]
		private readonly IGxPFeature _gxPFeature;

		public string RunNumber => _model.RunNumber;

		public string CommandType => EnumDisplayNames.ToDisplayName(_model.InjectionType);

		public bool IsLocked => _gxPFeature.IsLocked;

		public bool IsLockable => _gxPFeature.IsLockable;

		public ConcentrationUnitDataModelType SelectedConcentrationUnit
		{
			get => _model.UnitType;
			set
			{
				// The model's setter never compares values, so returning here keeps a re-selection
				// of the same unit from counting as an edit.
				if (_model.UnitType == value)
				{
					return;
				}
				_model.UnitType = value;
				RaisePropertyChanged(() => SelectedConcentrationUnit);
			}
		}

		public ConcentrationUnitEditViewModel(ConcentrationUnitEditModel model, IGxPFeature gxPFeature)
		{
			_model = model;
			_gxPFeature = gxPFeature;
		}
	}
}
