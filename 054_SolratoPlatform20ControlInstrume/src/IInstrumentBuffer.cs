using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
	/// <summary>
	/// Adds a switch that turns off change events for the physical buffer properties.
	/// </summary>
	internal interface IInstrumentBuffer : IBuffer
	{
		/// <summary>
		/// Gets or sets a value indicating whether the events are sent
		/// when properties that represent the physical buffer are changed.
		/// </summary>
		bool EnableEvents { get; set; }
	}
}
