namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
	/// <summary>
	/// Defines the "logic" in the backup cycle process.
	/// This interface is for logic classes to determine whether or when to backup,
	/// and restore backed up data.
	/// </summary>
	internal interface IBackup
	{
		/// <summary>
		/// Checks if a backup is needed and perform the backup.
		/// </summary>
		/// <returns>True if successful, false if backup not done for some reason.</returns>
		bool BackupIfNeeded();
	}
}
