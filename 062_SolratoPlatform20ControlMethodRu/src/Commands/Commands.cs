/*
 * Flag enum of command blocks (AProg 1, SProg 2, Main 4, combinable), and curve types, partly with
 * explicit hex values.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
  [Flags]
  public enum CommandBlockTypes
  {
    None = 0,
    AProg = 0x1,
    SProg = 0x2,
    Main = 0x4
  }

  public enum CurveType
  {
    NoneShouldNotBeUsed,
    Sensorgram,
    Temperature,
    Generic = 0x12,
    Rmin = 0x15,
    Dip = 0x16,
    ResponseDifference = 0x17,
    SensorgramOther = 0x18
  }
}
