namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
	/// <summary>
	/// This is a marker interface for value types
	/// managed by an <see cref="ISynchronizedObjectManager{TLockbject}"/> instance.
	/// </summary>
	internal interface ISettableValue<TValue>
	{
		/// <summary>
		/// Call this to set a new internal value that will be synced
		/// to the hardware as needed
		/// </summary>
		/// <param name="value">The new value to set</param>
		void SetValue(TValue value);
	}
}
