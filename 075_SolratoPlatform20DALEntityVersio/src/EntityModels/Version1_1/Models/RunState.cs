/*
 * Run states as explicit byte codes from 0 to 6; None, at 0, is the default.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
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
