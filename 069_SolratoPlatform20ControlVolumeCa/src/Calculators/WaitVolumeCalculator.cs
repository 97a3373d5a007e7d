/*
 * Wait commands use no liquid, so every volume, inject extra and S1 figure is zero for any
 * arguments.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class WaitVolumeCalculator : ICommandVolumeCalculator<WaitCommand>
    {
        public double InjectExtraVolume(CommandVolumeCalculationParameters<WaitCommand> args)
        {
            return 0;
        }

        public double S1Volume(CommandVolumeCalculationParameters<WaitCommand> args)
        {
            return 0;
        }

        public double UsedVolume(CommandVolumeCalculationParameters<WaitCommand> args)
        {
            return 0;
        }
    }
}
