/*
 * Implements IDoorLock without any instrument command. TryLockDoor always succeeds and sets
 * IsLocked, UnlockDoor clears it, and Dispose has nothing to release.
 */
using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    public class DisabledDoorLock : IDoorLock
    {
        public bool IsLocked { get; private set; }
        public bool TryLockDoor()
        {
            IsLocked = true;
            return true;
        }

        public void UnlockDoor()
        {
            IsLocked = false;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }
}
