// ReSharper disable once CheckNamespace
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Warning types used by guidance software.
    /// </summary>
    [Flags]
    public enum WarningType
    {
        /// <summary>
        /// No warning
        /// </summary>
        None = 0,

        /// <summary>
        /// Air in fluidic system warning
        /// </summary>
        AirInCycle = 1,

        /// <summary>
        /// Air in cycle by comparing neighbor channel type warning
        /// </summary>
        AirInNeighbor = 2,

        /// <summary>
        /// Air detected in sensorgram, comparing sensorgram to dip warning flags
        /// </summary>
        AirInSensorgram = 4,

        /// <summary>
        /// Unstable temperature
        /// </summary>
        UnstableTemp = 8
    }
}
