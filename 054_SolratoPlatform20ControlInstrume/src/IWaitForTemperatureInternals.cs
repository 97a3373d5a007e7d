using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
	/// <summary>
	/// Interface defining internal interface used to control wait for temperature state,
	/// This will be implemented by <see cref="IInstrument"/> 
	///  </summary>
	public interface IWaitForTemperatureInternals
	{
		/// <summary>
		/// Notify the system that waiting for temperature has started
		/// </summary>
		/// <param name="continueHandler">Called when user selects continue run in UI</param>
		void FireStartWaitingForTemperature(Action continueHandler);

		/// <summary>
		/// Notify the <see cref="IInstrument"/>that waiting is ready
		/// </summary>
		void FireReadyWaitingForTemperature();

		/// <summary>
		/// Reset state fr next use
		/// </summary>
		void Reset();
	}
}
