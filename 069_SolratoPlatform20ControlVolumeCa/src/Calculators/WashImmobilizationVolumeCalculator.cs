/*
 * Computes volumes for wash immobilization commands. One inject configuration is passed in
 * directly, with no lookup by command fields. The used volume goes through the shared routine, and
 * the S1 volume comes from the S-position configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class WashImmobilizationVolumeCalculator : ICommandVolumeCalculator<WashImmobilizationCommand>
    {
        /// <summary>
        /// These fields carry no underscore, so this. is needed in the constructor and in
        /// InjectExtraVolume to tell them from the same-named parameter or local.
        /// </summary>
        private readonly IInjectConfiguration configuration;
        private readonly ISPositionConfiguration sBlockConfiguration;

        public WashImmobilizationVolumeCalculator(IInjectConfiguration configuration,
            ISPositionConfiguration sBlockConfiguration)
        {
            this.configuration = configuration;
            this.sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<WashImmobilizationCommand> args)
        {
            var configuration = new InjectConfigurationAdapter<WashImmobilizationCommand>(this.configuration);
            // Only the inject extra is returned: there is no predip part and no row-type case.
            return configuration.InjectExtraVolume(args.Command, args.PositionRow);
        }

        public double S1Volume(CommandVolumeCalculationParameters<WashImmobilizationCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<WashImmobilizationCommand> args)
        {
            return BasicVolumeCalculations.UsedVolume(args, this);
        }
    }
}
