/*
 * Shows the header and remaining time of the running instrument activity. For set-temperature
 * actions it also hosts a child view model with temperature details. The constructor subscribes to
 * remaining-time changes, then picks the child by action type. The remaining-time text is rebuilt
 * whenever that event fires. Dispose unsubscribes, then disposes the child it created.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionRunning.ViewModels
{
	public class InstrumentActionRunningViewModel : ValidatingViewModel
	{
		private IControlSoftware _controlSoftware;
		private ILogHandler _logHandler;

		private IInstrumentActivityQueuedRequest _instrumentActivityListItem;

		private object _currentInstrumentActionViewModel;
		private bool _isDisposed;

		public InstrumentActionRunningViewModel(ILogHandler logHandler, IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem)
		{
		    if (logHandler == null)
		    {
		        throw new ArgumentNullException("logHandler");
		    }
		    _logHandler = logHandler;
			_controlSoftware = controlSoftware;
			_instrumentActivityListItem = listItem;
			// Subscribed before the child is created, so remaining-time updates start at once.
			AddControlSoftwareEventListeners();
			UpdateUserControls();
		}

		private void AddControlSoftwareEventListeners()
		{
			_controlSoftware.ActivityRemainingTimeChanged += ControlSoftwareActivityRemainingTimeChanged;
		}

		private void RemoveControlSoftwareEventListeners()
		{
			_controlSoftware.ActivityRemainingTimeChanged -= ControlSoftwareActivityRemainingTimeChanged;
		}

		private void UpdateUserControls()
		{
			RaisePropertyChanged(() => Header);

			// Analysis and tray temperature actions share one child type, which checks the action
			// type again to choose which value to read. Every other action gets no child, so the
			// view shows nothing extra.
			switch (_instrumentActivityListItem.ActionType)
			{
				case DAL.Entity.Models.RunTypeEnumeration.SetAnalysisTemperature:
				case DAL.Entity.Models.RunTypeEnumeration.SetTrayTemperature:
					CurrentInstrumentActionViewModel = new InstrumentActionRunningSetTemperatureViewModel(_logHandler, _controlSoftware, _instrumentActivityListItem);
					break;
				default:
					CurrentInstrumentActionViewModel = null;
				break;
			}
		}

		public string Header
		{
			get
			{
				return string.Format(CultureInfo.CurrentCulture, "Running {0}...", _instrumentActivityListItem.RunTypeToString());
			}
		}

		public object CurrentInstrumentActionViewModel
		{
			get { return _currentInstrumentActionViewModel; }
			set
			{
				// Uses reference equality, so assigning the same child again raises no
				// notification.
				if (_currentInstrumentActionViewModel == value)
				{
					return;
				}
				_currentInstrumentActionViewModel = value;
				RaisePropertyChanged(() => CurrentInstrumentActionViewModel);
			}
		}

		public string RemainingTime
		{
			get
			{
				// Read from the control software on every get; the change event only triggers a
				// new read.
				return string.Format(CultureInfo.CurrentCulture, "Remaining time: {0}", ValidatingViewModel.FormatTimeSpan(_controlSoftware.ActivityRemainingTime));
			}
		}

		private void ControlSoftwareActivityRemainingTimeChanged(object sender, EventArgs args)
		{
			RaisePropertyChanged(() => RemainingTime);
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// Managed cleanup runs only when disposing is true. On the other path the instance
				// is just marked disposed.
				if (disposing)
				{
					RemoveControlSoftwareEventListeners();
					// Only the set-temperature child is disposed and cleared; it is the only child
					// type this class creates, and it holds a control software subscription.
					if (CurrentInstrumentActionViewModel != null)
					{
						if (CurrentInstrumentActionViewModel is InstrumentActionRunningSetTemperatureViewModel)
						{
							((InstrumentActionRunningSetTemperatureViewModel)CurrentInstrumentActionViewModel).Dispose();
							CurrentInstrumentActionViewModel = null;
						}
					}
				}
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
