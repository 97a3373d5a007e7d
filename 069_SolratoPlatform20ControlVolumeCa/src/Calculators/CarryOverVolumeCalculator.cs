/*
 * Computes carry-over command volumes from a single inject configuration; the used volume follows
 * the shared injection/predip rule in BasicVolumeCalculations.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public class CarryOverVolumeCalculator : ICommandVolumeCalculator<CarryOverCommand> {
        private readonly IInjectConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public CarryOverVolumeCalculator(IInjectConfiguration configuration, ISPositionConfiguration sBlockConfiguration) {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Returns the same inject extra for every row type, so a predip row handled by the shared
        /// rule gets this value too, and no predip extra is added.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<CarryOverCommand> args) {
            var config = new InjectConfigurationAdapter<CarryOverCommand>(_configuration);
            return config.InjectExtraVolume(args.Command, args.PositionRow);
        }

        public double S1Volume(CommandVolumeCalculationParameters<CarryOverCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

        /// <summary>
        /// Passing this routes the shared rule's extra-volume lookup back to InjectExtraVolume
        /// above.
        /// </summary>
        public double UsedVolume(CommandVolumeCalculationParameters<CarryOverCommand> args) => BasicVolumeCalculations.UsedVolume(args, this);

    }
}
