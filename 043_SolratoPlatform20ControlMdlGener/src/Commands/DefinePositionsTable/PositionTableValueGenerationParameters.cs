/*
 * Holds the inputs for a single table cell: the command-level values plus the position row and the
 * channel being filled. CommandPositionTableGenerator creates one for each cell it fills. Unlike
 * the command-level parameters, TCommand has no constraint here.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public class PositionTableValueGenerationParameters<TCommand>
    {
        public PositionTableValueGenerationParameters(TCommand command, CommandCycleData cycleData,
            string usedBuffer, ControlSamples control, bool isGxPLocked,
            ICommandPositionRow row, ICommandChannelCycleData channel)
        {
            Command = command;
            CycleData = cycleData;
            UsedBuffer = usedBuffer;
            Control = control;
            IsGxPLocked = isGxPLocked;
            Row = row;
            Channel = channel;
        }

        public TCommand Command { get; }
        public CommandCycleData CycleData { get; }
        public string UsedBuffer { get; }
        public ControlSamples Control { get; }
        public bool IsGxPLocked { get; }
        public ICommandPositionRow Row { get; }
        public ICommandChannelCycleData Channel { get; }
    }
}
