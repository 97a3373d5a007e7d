/*
 * Bit flags for a well; AllowsMix has the same value, 0x01, as in WellGroupingCapabilities.
 */
using System;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  [Flags]
  public enum WellFlags { None = 0, AllowsMix = 0x01 }
}
