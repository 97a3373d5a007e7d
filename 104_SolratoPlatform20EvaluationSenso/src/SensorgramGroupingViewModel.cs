/*
 * Sensorgram version of the curve grouping view model: the grouping mode is stored on
 * SensorgramModel, and this class keeps the title and the visibility of the grouping choices in
 * step with it. Setting a new mode updates the model, raises notifications, informs the callback
 * unless the mode is Custom, and refreshes. Refresh also recomputes the title.
 */
using System;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public class SensorgramGroupingViewModel : GroupingViewModel
	{
		private readonly SensorgramModel _sensorgramModel;
		private readonly ISensorgramGroupingViewModelCallback _callback;


		public SensorgramCurveGroupingMode GroupingMode
		{
			get => _sensorgramModel.GroupingMode;
			set
			{
				// Assigning the current mode returns early, so no busy cursor, notifications or
				// refresh happen.
				if (_sensorgramModel.GroupingMode == value)
				{
					return;
				}
				BusyMouseCursor.Show();
				_sensorgramModel.GroupingMode = value;
				RaisePropertyChanged(() => GroupingMode);
				UpdateTitle(GroupingModeDisplayString);
				RaisePropertyChanged(() => IsVisibleGroupingChoices);
				// Custom mode does not notify the callback; it only makes the grouping choices
				// visible.
				if(_sensorgramModel.GroupingMode != SensorgramCurveGroupingMode.Custom)
					_callback.GroupingModeChanged();
				// Refresh is the override below, so the title is recomputed again after the base
				// refresh.
				Refresh();
			}
		}

		public string GroupingModeDisplayString
		{
			get
			{
				switch (GroupingMode)
				{
					case SensorgramCurveGroupingMode.Channel:
					case SensorgramCurveGroupingMode.Cycle:
						// Channel, Cycle and Custom show the enum name, and None shows a fixed
						// text. Any other value throws, which would also surface from the title
						// updates in the constructor and the setter.
						return GroupingMode.ToString();
					case SensorgramCurveGroupingMode.None:
						return "No grouping";
					case SensorgramCurveGroupingMode.Custom:
						return GroupingMode.ToString();
					default:
						throw new InvalidOperationException();
				}
			}
		}

		public bool IsVisibleGroupingChoices => GroupingMode == SensorgramCurveGroupingMode.Custom;

		public bool IsLocked => _sensorgramModel.GxPFeature.IsLocked;

		public bool IsLockable => _sensorgramModel.GxPFeature.IsLockable;

		public SensorgramGroupingViewModel(SensorgramModel sensorgramModel, ISensorgramGroupingViewModelCallback callback) : base(sensorgramModel.GroupingModel, callback)
		{
			_sensorgramModel = sensorgramModel;
			_callback = callback;
			UpdateTitle(GroupingModeDisplayString);
		}

		public override void Refresh()
		{
			base.Refresh();
			UpdateTitle(GroupingModeDisplayString);
		}
	}
}
