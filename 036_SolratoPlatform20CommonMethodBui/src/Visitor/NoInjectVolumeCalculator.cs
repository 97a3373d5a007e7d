/*
 * A volume calculator that returns zero for both the S1 volume and the regular volume, whatever
 * command and parameters it gets. Its constructor is private, so it is used only through the
 * shared Instance.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public sealed class NoInjectVolumeCalculator : IInjectVolumeCalculator
    {
        private NoInjectVolumeCalculator() { }

        public double GetS1Volume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return 0;
        }

        public double GetVolume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return 0;
        }

        public static NoInjectVolumeCalculator Instance { get; } = new NoInjectVolumeCalculator();
    }
}
