/*
 * Calls an SPROG block, using ProgCallBase's parameter passing, running and estimation, and
 * reports its block type as SProg.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.Control.MethodRun.Utils;
    using Solrato.Platform20.Control.MethodRun.Commands;

    internal class SProgCall : ProgCallBase
    {
        public override CommandBlockTypes CommandBlockType => CommandBlockTypes.SProg;

        public SProgCall(SProg callSProg, string commandName, string mdlLine) : base(callSProg, commandName, mdlLine){}
    }
}
