namespace Solrato.Platform20.Control.InstrumentManagement.Interfaces
{
	/// <summary>
	/// Interface for an instrument activities that can be aborted.
	/// </summary>
	internal interface IInstrumentAbortActivity : IInstrumentActivityInternals
	{
		/// <summary>
		/// Starts the internal method of aborting actions.
		/// </summary>
		void StartAbortingAllInstrumentActivities();
	}
}
