/*
 * Computes dual-command volumes with no extra volume at all. InjectExtraVolume always returns
 * zero, so the shared rule gives injection rows contact time times flow rate over 60 and gives
 * predip rows zero. S1Volume goes to the shared S-block helper.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public class DualVolumeCalculator : ICommandVolumeCalculator<DualCommand> {
        private readonly IDualCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public DualVolumeCalculator(IDualCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration) {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<DualCommand> args) => 0;

        public double S1Volume(CommandVolumeCalculationParameters<DualCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

        public double UsedVolume(CommandVolumeCalculationParameters<DualCommand> args) => BasicVolumeCalculations.UsedVolume(args, this);
    }
}
