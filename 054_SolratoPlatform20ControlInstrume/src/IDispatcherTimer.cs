/*
 * Declares a timer contract: Tick event, Interval, enabled flag, Start and Stop.
 */
using System;

namespace Solrato.Platform20.Control.InstrumentManagement
{
	internal interface IDispatcherTimer
	{
		event EventHandler Tick;
		TimeSpan Interval { get; set; }
		bool IsEnabled { get; set; }
		void Start();
		void Stop();
	}
}
