/*
 * Edits one numeric PLA settings cell, with negative numbers allowed and a lock state fixed at
 * construction. A valid entry notifies the boundary callback and clears the error. An invalid one
 * adds an error and keeps the typed input on display.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
	public class PlaSettingsDataGridCellEditViewModel : DefaultDataGridCellNumericalEditViewModel
	{
		private readonly ICurveAnalysisBoundaryCallback _curveAnalysisBoundaryCallback;
		private object _value;

		public PlaSettingsDataGridCellEditViewModel(IMappedValueContainer valueContainer, ICurveAnalysisBoundaryCallback curveAnalysisBoundaryCallback, bool isLockable, bool isLocked) 
			: base(valueContainer)
		{
			_curveAnalysisBoundaryCallback = curveAnalysisBoundaryCallback;
			IsLockable = isLockable;
			IsLocked = isLocked;
		}

		public override bool IsLocked { get; }
		public override bool IsLockable { get; }

		public override bool IsNegativeNumbersAllowed => true;

		public object Value
		{
			// While errors exist, the last typed input is shown instead of the stored value, so
			// the user can correct it.
			get => !HasErrors ? base.Value : _value;
			set
			{
				_value = value;

				if (ValidateAndSetValue(value))
				{
					_curveAnalysisBoundaryCallback.CurveAnalysisBoundariesUpdatedFromTable();
					if (HasErrors) RemoveError(() => Value);
				}
				else
				{
					AddError(() => Value, "Value");
				}

				RaisePropertyChanged(() => Value);
			}
		}

		public void UpdateErrorSetting()
		{
			// Rechecks the current value and updates the error state without notifying the
			// boundary callback.
			if (ValidateAndSetValue(Value))
			{
				if (HasErrors) RemoveError(() => Value);
			}
			else
			{
				AddError(() => Value, "Value");
			}
		}
		
		public void ValueUpdatedFromModel()
		{
			// Resyncs the held input with the stored value, so a stale invalid entry is dropped.
			_value = base.Value;
			if (HasErrors) RemoveError(() => Value);
			RaisePropertyChanged(() => Value);
		}
	}
}
