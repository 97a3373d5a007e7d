/*
 * Computes liquid volumes for a capture command at one positioning row. Extra inject volumes come
 * from the capture inject settings, and S1 volume comes from the S-position settings. UsedVolume
 * hands this instance to Solrato8KVolumeCalculations.UsedVolume, which calls back into
 * InjectExtraVolume here, so the two methods have to stay consistent.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class CaptureCommandConfiguration : ICommandConfiguration<Commands.CaptureCommand>
    {
        private readonly ICaptureCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public CaptureCommandConfiguration(ICaptureCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Both extras are read before the row type is checked. With an inject extra of 2 and a
        /// predip extra of 3, a Predip row gives 3 and any other row gives 5. When
        /// UsePredipPosition is set, any other row gives 2 instead.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<CaptureCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var configuration = new InjectConfigurationAdapter<Commands.CaptureCommand>(_configuration.CaptureInjectConfiguration);
            var extraVolume = configuration.InjectExtraVolume(command, positionRow);
            var predipExtraVolume = configuration.PredipInjectExtraVolume(command, positionRow);
            return positionRow.PositionRowType switch
            {
                PositionRowType.Predip => predipExtraVolume,
                _ => extraVolume + (command.UsePredipPosition ? 0 : predipExtraVolume)
            };
        }

        public double S1Volume(CommandVolumeCalculationParameters<Commands.CaptureCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<Commands.CaptureCommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
