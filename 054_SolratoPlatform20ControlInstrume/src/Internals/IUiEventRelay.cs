using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
	/// <summary>
	/// Defines a class that can relay events to receivers
	/// which must be performed on the receiving end's thread.
	/// </summary>
	public interface IUiEventRelay
	{
		/// <summary>
		/// Call this to relay an event to the UI thread
		/// </summary>
		/// <typeparam name="T">The type signature of the event</typeparam>
		/// <param name="eventItem">The single item to relay</param>
		/// <param name="e">The sending event args</param>
		void RaiseEvent<T>(EventHandler<T> eventItem, T e) where T : EventArgs;
	}
}
