/*
 * Bundles the inputs a volume calculation needs: the cycle data and the position row, and in the
 * generic form also the command, typed as a BaseCommand subclass. Both classes only store what
 * their constructors receive. RepackageWithCommandType moves a parameter set from one command type
 * to another.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel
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

    public class CommandVolumeCalculationParameters<TCommand> where TCommand : BaseCommand
    {
        public CommandVolumeCalculationParameters(TCommand command, CommandCycleData cycleData, ICommandPositionRow positionRow)
        {
            Command = command;
            CycleData = cycleData;
            PositionRow = positionRow;
        }

        public CommandVolumeCalculationParameters<T> RepackageWithCommandType<T>() where T : BaseCommand
        {
            // The as cast gives a null Command instead of throwing when the stored command is not
            // a T, so callers must check Command after repackaging.
            return new CommandVolumeCalculationParameters<T>(this.Command as T, this.CycleData, this.PositionRow);
        }

        public TCommand Command { get; }

        public CommandCycleData CycleData { get; }

        public ICommandPositionRow PositionRow { get; }
    }
}
