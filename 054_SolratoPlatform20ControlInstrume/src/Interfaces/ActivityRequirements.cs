using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.InstrumentManagement.Interfaces
{
	/// <summary>
	/// Defines the requirements for a regular instrument activity to start.
	/// The only action that can happen without these requirements fulfilled
	/// are Initialize and Connect.
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags")]
	[Flags]
	public enum ActivityRequirements
	{
		/// <summary>
		/// No requirements, can always be started.
		/// </summary>
		None = 0,

		/// <summary>
		/// Requires the instrument to be initialized and connected.
		/// </summary>
		Online = 0x01,

		/// <summary>
		/// Requires a chip to be docked
		/// </summary>
		Docked = 0x01 | 0x02,

		/// <summary>
		/// Requires a chip to be undocked
		/// </summary>
		Undocked = 0x01 | 0x04,
	}
}
