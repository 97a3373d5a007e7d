/*
 * Immutable value pairing whether the system can be locked with whether it is locked. It compares
 * by both values and can be built from GxP lock flags.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.Common.GxP;

namespace Solrato.Platform20.Control.Common
{
    /// <summary>
    ///     holds the lock state information for the system
    /// </summary>
    public struct LockState : IEquatable<LockState>
    {
        public bool IsLockable { get; }

        public bool IsLocked { get; }

        /// <summary>
        /// Locked counts only when the state is also lockable, so (false, true) reads as not
        /// actually locked.
        /// </summary>
        public bool IsActuallyLocked => IsLockable && IsLocked;

        /// <summary>
        ///     When false, the default state for insight software is assumed.
        /// </summary>
        public static LockState UnlockedUnlockable => new LockState(false, false);

        public LockState(bool isLockable, bool isLocked)
        {
            IsLockable = isLockable;
            IsLocked = isLocked;
        }

        public override bool Equals(object obj)
        {
            return obj is LockState state && Equals(state);
        }

        public bool Equals(LockState other)
        {
            // Equality compares both fields, so (true, false) and (false, false) differ even
            // though neither is actually locked.
            return IsLockable == other.IsLockable &&
                   IsLocked == other.IsLocked;
        }

        public override int GetHashCode()
        {
            // Combines the two booleans in a fixed order, so equal states give equal hash codes.
            var hashCode = -633506823;
            hashCode = hashCode * -1521134295 + IsLockable.GetHashCode();
            hashCode = hashCode * -1521134295 + IsLocked.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(LockState state1, LockState state2)
        {
            return state1.Equals(state2);
        }

        public static bool operator !=(LockState state1, LockState state2)
        {
            return !(state1 == state2);
        }

        public static LockState FromGxpFlags(GxpLockFlags flags)
        {
            // MarkedForLocking becomes IsLockable and Locked becomes IsLocked. Flags with only
            // Locked set produce a state that is not actually locked.
            return new LockState(flags.HasFlag(GxpLockFlags.MarkedForLocking), flags.HasFlag(GxpLockFlags.Locked));
        }
    }
}
