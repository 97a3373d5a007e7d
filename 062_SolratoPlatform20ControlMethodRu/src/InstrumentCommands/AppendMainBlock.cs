/*
 * Main block named "APPENDMAIN" that loads its lines through the inherited main-line loader and
 * reports only its own Commands.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class AppendMainBlock : Main
  {
    public AppendMainBlock(MdlMethod usedInMethod)
      : base(usedInMethod, "APPENDMAIN")
    {
    }

    
        internal void Load(MethodParser methodParser, PrerunContext prerunContext, ref int? lastTrayIndex, ref bool reportMissingTrayCommand)
        {
            this.LoadMainLines(methodParser, prerunContext, ref lastTrayIndex, ref reportMissingTrayCommand);
        }

        internal override List<InstrumentCommand> GetAllMainAndAppendedCommands(bool includeEndCommands = true)
    {
      // Ignores includeEndCommands and copies the list, so callers can change the result without
      // altering this block's Commands.
      return new List<InstrumentCommand>(Commands);
    }
  }
}
