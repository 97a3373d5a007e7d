using Solrato.Platform20.Control.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.InstrumentManagement
{
	/// <summary>
	/// Event handler for task finished events.
	/// </summary>
	/// <param name="instrumentActivity">The instrument activity instance.</param>
	public delegate void TaskFinishedHandler(IInstrumentActivity instrumentActivity);

}
