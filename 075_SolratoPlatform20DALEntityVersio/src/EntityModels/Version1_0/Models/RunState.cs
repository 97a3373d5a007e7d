/*
 * Byte-backed run states with explicit codes, from None at 0 to Failed at 6, with no gaps.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum RunState : byte
    {
        None = 0,
        Unstarted = 1,
        Paused = 2,
        Running = 3,
        Ready = 4,
        Aborted = 5,
        Failed = 6,
    }
}
