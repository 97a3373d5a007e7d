/*
 * Null-object IInjectVolumeCalculator that reports zero for both the volume and the S1 volume of
 * any command.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public sealed class NullVolumeCalculator : IInjectVolumeCalculator
    {
        /// <summary>
        /// The one shared instance; the private constructor stops any other from being created.
        /// </summary>
        public static NullVolumeCalculator Instance { get; } = new();
        
        private NullVolumeCalculator()
        {
        }

        public double GetVolume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return 0;
        }

        public double GetS1Volume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return 0;
        }
    }
}
