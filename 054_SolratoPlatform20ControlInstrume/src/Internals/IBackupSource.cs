namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
	/// <summary>
	/// Defines the "source" in the backup cycle process.
	/// This interface is for source classes to create a backup that can be restored later.
	/// </summary>
	public interface IBackupSource
	{
		/// <summary>
		/// Gets a value indicating if backup is needed.
		/// The value should be fast to check without doing any I/O.
		/// </summary>
		bool Dirty { get; }

		/// <summary>
		/// Call this to get the back up data from the source.
		/// </summary>
		/// <returns>The back up data</returns>
		string GetBackupData();
	}
}
