/*
 * Holds the command-level inputs for generating a position table: the command, its cycle data, the
 * buffer in use, the control samples and the GxP lock state. All values are set once in the
 * constructor.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public class PositionTableGenerationParameters<TCommand> where TCommand : BaseCommand
    {
        public PositionTableGenerationParameters(TCommand command, CommandCycleData cycleData,
            string usedBuffer, ControlSamples control, bool isGxPLocked)
        {
            Command = command;
            CycleData = cycleData;
            UsedBuffer = usedBuffer;
            Control = control;
            IsGxPLocked = isGxPLocked;
        }

        public TCommand Command { get; }
        public CommandCycleData CycleData { get; }
        public string UsedBuffer { get; }
        public ControlSamples Control { get; }
        public bool IsGxPLocked { get; }

        /// <summary>
        /// Casting through BaseCommand lets a TCommand be converted to an unrelated generic T. At
        /// runtime this throws InvalidCastException if the command is not actually a T. All other
        /// values are carried over unchanged.
        /// </summary>
        public PositionTableGenerationParameters<T> RepackageWithCommandType<T>() where T : BaseCommand
        {
            return new PositionTableGenerationParameters<T>((T)(BaseCommand)Command, CycleData, UsedBuffer, Control, IsGxPLocked);
        }
    }
}
