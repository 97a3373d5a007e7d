/*
 * Attaches the command's channel and flow cell lists to its compiled metadata.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentCurveDataCommand : InstrumentCycleDataCommand
    {
        public IReadOnlyList<int> ChannelList { get; internal set; }

        public IReadOnlyList<int> FlowCellList { get; internal set; }

        public InstrumentCurveDataCommand(string commandName, string mdlLine, CurveDataCommand definition)
            : base(commandName, mdlLine, definition)
        {
        }

        /// <summary>
        /// Wraps GetMetaData in a TaggedMetadata and tags it with ChannelList and FlowCellList as
        /// they are when this is called; subclasses add further tags.
        /// </summary>
        internal virtual TaggedMetadata GetTaggedMetaData(RunContext context)
        {
            var data = new TaggedMetadata(GetMetaData(context))
            {
                Channels = ChannelList,
                FlowCells = FlowCellList
            };

            return data;
        }
    }
}
