/*
 * Computes volumes for poly commands. These commands add no extra inject volume. The used volume
 * goes through the shared BasicVolumeCalculations routine, and the S1 volume comes from the
 * S-position configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class PolyVolumeCalculator : ICommandVolumeCalculator<PolyCommand>
    {
        private readonly ISPositionConfiguration _sBlockConfiguration;
        
        public PolyVolumeCalculator(ISPositionConfiguration sBlockConfiguration)
        {
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Always zero, whatever the command or row, so this calculator contributes no inject extra
        /// for poly commands.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<PolyCommand> args)
        {
            return 0;
        }

        public double S1Volume(CommandVolumeCalculationParameters<PolyCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<PolyCommand> args)
        {
            return BasicVolumeCalculations.UsedVolume(args, this);
        } 
    }
}
