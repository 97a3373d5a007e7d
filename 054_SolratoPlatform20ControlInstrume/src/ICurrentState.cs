using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Control.InstrumentManagement
{
	/// <summary>
	/// Interface that shares some instrument state within the assembly
	/// without having to create a bunch of circular dependencies.
	/// <para />
	/// All members must be thread-safe, this is normally done by copying the
	/// current value to local variables before doing anything with the value.
	/// </summary>
	internal interface ICurrentState
	{
		/// <summary>
		/// Every member must be safe to read from any thread. Copy the value to a local before
		/// testing or using it, because another thread may replace it between two reads.
		/// </summary>
		IInstrumentService InstrumentService { get; }

		CommandManager CommandManager { get; }

		ConnectionState ConnectionState { get; }

		ChipState ChipState { get; }

		/// <summary>
		/// Call this method to send a <see cref="InstrumentActivityUpdateReason.ChipStateUpdate"/> notification
		/// with the current value of <see cref="ChipState"/>.
		/// </summary>
		void SendChipStateUpdate();
	}
}
