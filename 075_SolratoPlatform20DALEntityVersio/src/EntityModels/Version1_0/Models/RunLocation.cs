/*
 * Byte-backed run locations: StartOfRun 0, DuringCycle 1, AfterCycle 2.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum RunLocation : byte
    {
        StartOfRun = 0,
        DuringCycle = 1,
        AfterCycle = 2,
    }
}
