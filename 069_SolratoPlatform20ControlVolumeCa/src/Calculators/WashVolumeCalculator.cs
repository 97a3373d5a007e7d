/*
 * Computes volumes for wash commands. A single inject configuration is passed in, with no lookup
 * by command fields. The used volume goes through the shared routine, and the S1 volume comes from
 * the S-position configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class WashVolumeCalculator : ICommandVolumeCalculator<WashCommand>
    {
        private readonly IInjectConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public WashVolumeCalculator(IInjectConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<WashCommand> args)
        {
            var configuration = new InjectConfigurationAdapter<WashCommand>(_configuration);
            // Only the inject extra counts here. No predip volume is added and no row type is
            // checked.
            return configuration.InjectExtraVolume(args.Command, args.PositionRow);
        }

        public double S1Volume(CommandVolumeCalculationParameters<WashCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<WashCommand> args)
        {
            return BasicVolumeCalculations.UsedVolume(args, this);
        }
    }
}
