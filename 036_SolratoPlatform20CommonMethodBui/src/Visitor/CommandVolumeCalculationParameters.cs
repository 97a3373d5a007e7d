/*
 * Carries the inputs for a volume calculation: the non-generic form holds cycle data and a
 * position row, and the generic form adds the command itself. The aggregate calculator receives
 * the first form and builds the second for each configuration call.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class CommandVolumeCalculationParameters
    {
        public CommandVolumeCalculationParameters(CommandCycleData cycleData, ICommandPositionRow positionRow)
        {
            CycleData = cycleData;
            PositionRow = positionRow;
        }

        public CommandCycleData CycleData { get; }
        public ICommandPositionRow PositionRow { get; }
    }

    public class CommandVolumeCalculationParameters<TCommand>
    {
        public CommandVolumeCalculationParameters(TCommand command, CommandCycleData cycleData, ICommandPositionRow positionRow)
        {
            Command = command;
            CycleData = cycleData;
            PositionRow = positionRow;
        }

        public TCommand Command { get; }
        public CommandCycleData CycleData { get; }
        public ICommandPositionRow PositionRow { get; }
    }
}
