/*
 * Bit flags for what a well grouping permits. Values combine with bitwise OR.
 */
using System;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  [Flags]
  public enum WellGroupingCapabilities
  {
    /// <summary>
    /// None.
    /// </summary>
    None = 0,

    AllowsMix = 0x01,

    /// <summary>
    /// Uses a bit separate from AllowsMix, so either can be set alone, and All equals 0x03.
    /// </summary>
    AllowsReturn = 0x02,

    /// <summary>
    /// All.
    /// </summary>
    All = AllowsMix | AllowsReturn
  }
}
