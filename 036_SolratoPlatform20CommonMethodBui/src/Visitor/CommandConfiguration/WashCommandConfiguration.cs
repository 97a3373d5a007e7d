/*
 * Computes wash-command volumes from one inject configuration and the S-position settings; used
 * volume is delegated to Solrato8KVolumeCalculations, which calls back into InjectExtraVolume
 * here.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class WashCommandConfiguration : ICommandConfiguration<WashCommand>
    {
        private readonly IInjectConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public WashCommandConfiguration(IInjectConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Only the plain inject extra is used, with no predip term, so a Predip row gets this same
        /// value and a Variable row adds contact volume to it.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<WashCommand> args)
        {
            return new InjectConfigurationAdapter<WashCommand>(_configuration).InjectExtraVolume(args.Command, args.PositionRow);
        }

        public double S1Volume(CommandVolumeCalculationParameters<WashCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        /// <summary>
        /// Rows other than Predip and Variable make the shared helper throw ArgumentException.
        /// </summary>
        public double UsedVolume(CommandVolumeCalculationParameters<WashCommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
