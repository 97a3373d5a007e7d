/*
 * Power-of-two warning flags; AirInNeighbor | AirInSensorgram combines to 6.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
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
