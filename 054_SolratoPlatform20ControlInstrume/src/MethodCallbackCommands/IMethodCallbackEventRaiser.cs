using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
	/// <summary>
	/// Interface defining members the instrument activity has to implement in order for a method-callback command to be able to raise events.
	/// </summary>
	internal interface IMethodCallbackEventRaiser
	{
		/// <summary>
		/// Raises the <see cref="IInstrument.ToolReportUpdated"/> event.
		/// </summary>
		/// <param name="e">Create Report event args</param>
		void FireToolReportUpdated(ToolReportUpdatedEventArgs e);
	}
}
