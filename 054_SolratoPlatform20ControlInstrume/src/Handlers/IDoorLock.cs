using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Class that implements locking of the instrument door.
	/// Lock can be only held by one user at a time.
	/// </summary>
	public interface IDoorLock : IDisposable
	{
		/// <summary>
		/// Gets a value indicating whether the lock is taken. 
		/// </summary>
		bool IsLocked { get; }

		/// <summary>
		/// Tries to lock the door, but does not block until a lock is available.
		/// </summary>
		/// <returns><see langword="true"/> if the lock is taken, <see langword="false"/> otherwise.</returns>
		bool TryLockDoor();

		/// <summary>
		/// Releases the lock.
		/// </summary>
		void UnlockDoor();
	}
}
