/*
 * Computes volumes for dual commands from the inject part of the dual configuration. It uses the
 * adapter's InjectExtraVolume2 and PredipInjectExtraVolume2 methods, where
 * DualPartACommandConfiguration uses the plain ones. S1Volume and UsedVolume defer to
 * Solrato8KVolumeCalculations, and UsedVolume calls back into InjectExtraVolume through this
 * instance.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class DualCommandConfiguration : ICommandConfiguration<DualCommand>
    {
        private readonly IDualCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public DualCommandConfiguration(IDualCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }
        /// <summary>
        /// A Predip row yields only the predip extra; any other row yields the inject extra plus
        /// the predip extra unless UsePredipPosition is set. For example, extras of 4 and 1 give 1
        /// on a Predip row, and 5 elsewhere, or 4 when the flag is set.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<DualCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var configuration = new InjectConfigurationAdapter<DualCommand>(_configuration.InjectConfiguration);
            return positionRow.PositionRowType switch
            {
                PositionRowType.Predip => configuration.PredipInjectExtraVolume2(command, positionRow),
                _ => configuration.InjectExtraVolume2(command, positionRow) +
                    (command.UsePredipPosition ? 0 : configuration.PredipInjectExtraVolume2(command, positionRow))
            };
        }

        public double S1Volume(CommandVolumeCalculationParameters<DualCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<DualCommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
