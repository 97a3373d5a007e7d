using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// The buffer name recorded during a run, which is written to a buffer when the method
	/// finishes.
	/// </summary>
	internal interface IBufferName
	{
		/// <summary>
		/// Gets or sets a value indicating the name of the running buffer defined in the current run.
		/// </summary>
		string RunningBufferName { get; set; }

		/// <summary>
		/// Gets the string that indicates which <see cref="IBuffer"/> instance
		/// should be updated with <see cref="RunningBufferName"/> when the method finishes.
		/// <para />
		/// The numbers are 1-based.
		/// </summary>
		string BufferPosition { get; }

		/// <summary>
		/// Gets or sets a value indicating whether <see cref="RunningBufferName"/> was defined in
		/// the current run.
		/// </summary>
		bool IsRunningBufferDefinedInThisRun { get; set; }
	}
}
