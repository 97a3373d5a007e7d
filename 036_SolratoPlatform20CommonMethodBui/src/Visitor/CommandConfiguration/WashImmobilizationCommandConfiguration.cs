/*
 * Computes volumes for immobilization wash commands from one inject configuration and the
 * S-position settings; used volume goes through Solrato8KVolumeCalculations, which calls back into
 * InjectExtraVolume here.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class WashImmobilizationCommandConfiguration : ICommandConfiguration<WashImmobilizationCommand>
    {
        private readonly IInjectConfiguration configuration;
        private readonly ISPositionConfiguration sBlockConfiguration;

        public WashImmobilizationCommandConfiguration(IInjectConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            this.configuration = configuration;
            this.sBlockConfiguration = sBlockConfiguration;
        }


        /// <summary>
        /// Returns the adapter's plain inject extra with no predip term and no row-type check, so
        /// Predip and Variable rows start from the same extra.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<WashImmobilizationCommand> args)
        {
            return new InjectConfigurationAdapter<WashImmobilizationCommand>(configuration).InjectExtraVolume(args.Command, args.PositionRow);
        }

        public double S1Volume(CommandVolumeCalculationParameters<WashImmobilizationCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, sBlockConfiguration);
        }

        /// <summary>
        /// Rows other than Predip and Variable make the shared helper throw ArgumentException.
        /// </summary>
        public double UsedVolume(CommandVolumeCalculationParameters<WashImmobilizationCommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
