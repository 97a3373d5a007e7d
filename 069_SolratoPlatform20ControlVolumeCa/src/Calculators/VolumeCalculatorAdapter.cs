/*
 * Lets a calculator for one concrete command type be called through the base-command interface.
 * Each of the three calls repackages the arguments with the command type T and forwards them to
 * the wrapped calculator.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public sealed class VolumeCalculatorAdapter<T> : ICommandVolumeCalculator<BaseCommand>
        where T : BaseCommand
    {
        public VolumeCalculatorAdapter(ICommandVolumeCalculator<T> calculator)
        {
            Calculator = calculator;
        }

        /// <summary>
        /// The wrapped calculator for the concrete type T, set once in the constructor.
        /// </summary>
        private ICommandVolumeCalculator<T> Calculator { get; }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<BaseCommand> args)
        {
            return Calculator.InjectExtraVolume(args.RepackageWithCommandType<T>());
        }

        public double S1Volume(CommandVolumeCalculationParameters<BaseCommand> args)
        {
            return Calculator.S1Volume(args.RepackageWithCommandType<T>());
        }

        public double UsedVolume(CommandVolumeCalculationParameters<BaseCommand> args)
        {
            return Calculator.UsedVolume(args.RepackageWithCommandType<T>());
        }
    }
}
