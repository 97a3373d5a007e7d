/*
 * Warning bit flags that combine; for example, AirInCycle | UnstableTemp is 9.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Flags]
    public enum WarningType
    {
        None = 0,
        AirInCycle = 1,
        AirInNeighbor = 2,
        AirInSensorgram = 4,
        UnstableTemp = 8
    }
}
