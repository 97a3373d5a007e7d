/*
 * Wraps one cycle event for a log display and exposes its time and its formatted parameters. The
 * service-mode flag given to the constructor is passed to the formatter on each read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Instrument.CycleEventFormatting;
using Solrato.Platform20.Common.ViewModels;


namespace Solrato.Platform20.Common.Instrument.ViewModels
{
	public class CycleEventLogEntryViewModel : ValidatingViewModel
	{
		public ICycleEventReadOnly CycleEvent { get; private set; }

		private readonly bool _isServiceMode;

		public CycleEventLogEntryViewModel(ICycleEventReadOnly cycleEvent,
													bool isServiceMode)
		{
			CycleEvent = cycleEvent;
			_isServiceMode = isServiceMode;
		}

		

		public string EventTimestamp
		{
			get
			{
				// Divides by 1000 and truncates to one decimal instead of rounding, so 12345 and
				// 12399 both give 12.3.
				var ts = Math.Truncate(CycleEvent.EventTime /1000.0*10.0)/10.0;
				return String.Format(CultureInfo.CurrentCulture, "{0:0.0}", ts);
			}
		}

		public string EventParameters
		{
			get { return CycleEventFormatter.Format(CycleEvent, _isServiceMode); }
		}

		private bool _disposed;

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
