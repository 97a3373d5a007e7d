namespace Solrato.InstrumentCommunication
{
	/// <summary>
	/// A simple class to measure communication.
	/// </summary>
	public interface ICommunicationMeter
	{
		/// <summary>
		/// Gets the number of bytes read since creation or after calling <see cref="Reset()"/>.
		/// </summary>
		long ReadBytes { get; }

		/// <summary>
		/// Gets the number of bytes written since creation or after calling <see cref="Reset()"/>.
		/// </summary>
		long WrittenBytes { get; }

		/// <summary>
		/// Gets the average number of read bytes per second (since the last call).
		/// </summary>
		long ReadBytesPerSecond { get; }

		/// <summary>
		/// Get the average number of written bytes per second (since the last call).
		/// </summary>
		long WrittenBytesPerSecond { get; }

		/// <summary>
		/// Gets the maximum average number of read bytes per second.
		/// </summary>
		long MaxReadBytesPerSecond { get; }

		/// <summary>
		/// Gets the maximum average number of written bytes per second.
		/// </summary>
		long MaxWrittenBytesPerSecond { get; }

		/// <summary>
		/// Resets all measurements.
		/// </summary>
		void Reset();
	}
}
