/*
 * Bit-flag identifiers for argument types, each a distinct bit, so several can be combined in one
 * value.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun
{
  namespace ArgumentDefinitions
  {
    [Flags]
    public enum ArgumentTypeIds
    {
      None = 0x0000,
      Int = 0x0001,
      Real = 0x0002,
      Time = 0x0008,
      Str = 0x0010,
      QStr = 0x0020,
      CPos = 0x0040,
      Pos = 0x0080,
      Char = 0x0200,
      FInt = 0x0400,
      CInt = 0x0800,
      Seq = 0x2000,
      Reg = 0x4000,
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
      OptionFlag = 0x10000000,
      /// <summary>
      /// Joins the three numeric types, so (id &amp; NumericMask) != 0 tests for Int, Real or Time.
      /// </summary>
      NumericMask = Int | Real | Time,
      ErrorMask = 0x40000000
    }
  }
}
