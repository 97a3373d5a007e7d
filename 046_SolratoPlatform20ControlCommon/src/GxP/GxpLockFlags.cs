using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Common.GxP
{
    /// <summary>
    /// Two independent bits: bit 0 marks for locking and bit 1 is locked. For example
    /// MarkedForLocking | Locked is 3. The named None aliases give each bit's clear state.
    /// </summary>
    [Flags]
    [SuppressMessage("Design", "CA1069:Enums values should not be duplicated",
Justification = "Different None flags for expressivity")]
    public enum GxpLockFlags : byte
    {
        // first lock bit is marked for locking

        None = 0,

        NotMarkedForLocking = None,

        MarkedForLocking = 1 << 0,

        // second lock bit is locked

        NotLocked = None,

        Locked = 1 << 1,
    }
}
