/*
 * Shows the target and current temperature of a running set-temperature activity, for either
 * analysis or tray temperature. The target comes from the queue manager's set-temperature
 * parameters. The current value is read from the instrument on each get. A subscription to the
 * control software's temperature event refreshes the current value, and Dispose removes that
 * subscription one time.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionRunning.ViewModels
{
	public class InstrumentActionRunningSetTemperatureViewModel : ValidatingViewModel
	{
		private IControlSoftware _controlSoftware;
		private ILogger _logger;

		private IInstrumentActivityQueuedRequest _instrumentActivityListItem;
		private bool _isDisposed;

		/// <summary>
		/// Throws on a null log handler before any field is assigned. The control software must be
		/// non-null, because the constructor subscribes to its event.
		/// </summary>
		public InstrumentActionRunningSetTemperatureViewModel(ILogHandler logHandler, IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem)
		{
		    if (logHandler == null)
		    {
		        throw new ArgumentNullException("logHandler");
		    }
		    _logger = logHandler.GetLogger(GetType());
			_controlSoftware = controlSoftware;
			_instrumentActivityListItem = listItem;
			// Raised inside the constructor, before any binding can listen; the view still reads
			// the target on its first get.
			UpdateStaticUserControls();
			_controlSoftware.TemperatureChanged += ControlSoftwareTemperatureChanged;
		}

		private void ControlSoftwareTemperatureChanged(object sender, TemperatureChangedEventArgs args)
		{
			RaisePropertyChanged(() => CurrentTemperature);
		}

		private void UpdateStaticUserControls()
		{
			RaisePropertyChanged(() => TargetTemperature);
		}

		public string TargetTemperature
		{
			get
			{
				var parameters = _instrumentActivityListItem.QueueManager.GetSetTemperatureParameters();
				if (parameters == null)
				{
					 // Yields "#NA" when no parameters are returned, which differs from the empty
					 // string used for an unexpected action type.
					 _logger.Error("Bad action parameter type.");
					return "#NA";
				}
				// Both set-temperature action types format the same parameter value with one
				// decimal.
				if (_instrumentActivityListItem.ActionType == RunTypeEnumeration.SetAnalysisTemperature)
				{
					return Formatter.WithOneDecimal(parameters.Temperature);
				}
				
				if (_instrumentActivityListItem.ActionType == RunTypeEnumeration.SetTrayTemperature)
				{
					return Formatter.WithOneDecimal(parameters.Temperature);
				}
				_logger.Error("Instrument action type is not set temperature despite that temperature view is displayed.");
				return string.Empty;
			}
		}

		public string CurrentTemperature
		{
			get
			{
				if (_instrumentActivityListItem.ActionType == RunTypeEnumeration.SetAnalysisTemperature)
				{
					// Read on each get; every temperature change of the control software tells the
					// binding to read it again.
					return string.Format(CultureInfo.CurrentCulture, "{0}", Formatter.WithOneDecimal(_controlSoftware.Instrument.AnalysisTemperature));
				}

				// Tray actions read the tray temperature. Any other action type logs an error and
				// yields an empty string.
				if (_instrumentActivityListItem.ActionType == RunTypeEnumeration.SetTrayTemperature)
				{
					return string.Format(CultureInfo.CurrentCulture, "{0}", Formatter.WithOneDecimal(_controlSoftware.Instrument.TrayTemperature));
				}
				_logger.Error("Instrument action type is not set temperature despite that temperature view is displayed.");
				return string.Empty;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The flag limits the unsubscribe to one time, even if Dispose runs again. Here the
			// unsubscribe happens whatever the disposing flag is.
			if (!_isDisposed)
			{
				_controlSoftware.TemperatureChanged -= ControlSoftwareTemperatureChanged;
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
