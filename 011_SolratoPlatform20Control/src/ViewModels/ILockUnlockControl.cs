/*
 * Contract for locking and unlocking, exposing the current lock state.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    public interface ILockUnlockControl
    {
        bool IsLocked { get; }

        void Lock();

        void Unlock();
    }
}
