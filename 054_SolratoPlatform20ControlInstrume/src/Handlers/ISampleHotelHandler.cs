using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.InstrumentManagement.EventArguments;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.MethodRun;
using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Interface defining sample hotel handler.
	/// </summary>
	public interface ISampleHotelHandler: IMethodHotelHandler
	{
		/// <summary>
		/// Event raised when pause state changes.
		/// </summary>
		event EventHandler<PauseStateChangedEventArgs> PauseStateChanged;

		/// <summary>
		/// Event raised when tray is about to change routing or climate.
		/// </summary>
		event EventHandler<ChangingTrayEventArgs> ChangingTray;

		/// <summary>
		/// Gets if the instrument is running with two (2) or six (6) shelves
		/// </summary>
		int HotelShelfCount { get; }

	}
}
