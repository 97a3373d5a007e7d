/*
 * Supplies capture-command volumes by combining the shared injection/predip rule in
 * BasicVolumeCalculations with extra volumes from the capture inject configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public class CaptureVolumeCalculator : ICommandVolumeCalculator<CaptureCommand> {
        private readonly ICaptureCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public CaptureVolumeCalculator(ICaptureCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration) {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// A predip row gets only the predip extra. Any other row gets the inject extra plus the
        /// predip extra when UsePredipPosition is false, so that amount is charged to the injection
        /// row when there is no separate predip position. Example: extras 5 and 2 give 7 without a
        /// predip position and 5 with one.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<CaptureCommand> args) {
            var command = args.Command;
            var row = args.PositionRow;

            var config = new InjectConfigurationAdapter<CaptureCommand>(_configuration.CaptureInjectConfiguration);
            var extraVolume = config.InjectExtraVolume(command, row);
            var extraVolumePredip = config.PredipInjectExtraVolume(command, row);

            return row.PositionRowType == PositionRowType.Predip ? extraVolumePredip : extraVolume + (command.UsePredipPosition ? 0 : extraVolumePredip);
        }

        public double S1Volume(CommandVolumeCalculationParameters<CaptureCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

        /// <summary>
        /// Passing this lets the shared rule call back into InjectExtraVolume above.
        /// </summary>
        public double UsedVolume(CommandVolumeCalculationParameters<CaptureCommand> args) => BasicVolumeCalculations.UsedVolume(args, this);
        
    }
}
