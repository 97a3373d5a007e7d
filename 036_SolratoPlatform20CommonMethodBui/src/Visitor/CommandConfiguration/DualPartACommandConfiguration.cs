/*
 * Computes volumes for the A part of a dual command from the same dual configuration type as
 * DualCommandConfiguration, but through the adapter's plain InjectExtraVolume and
 * PredipInjectExtraVolume methods. S1Volume and UsedVolume go to Solrato8KVolumeCalculations, and
 * UsedVolume passes this instance so that the shared code reaches InjectExtraVolume below.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class DualPartACommandConfiguration : ICommandConfiguration<DualPartACommand>
    {
        private readonly IDualCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public DualPartACommandConfiguration(IDualCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Only Predip and Variable rows are supported, because
        /// Solrato8KVolumeCalculations.UsedVolume throws ArgumentException for any other row type.
        /// </summary>
        public double UsedVolume(CommandVolumeCalculationParameters<DualPartACommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
        /// <summary>
        /// On non-Predip rows the predip extra is added only when UsePredipPosition is false. For
        /// example, extras of 4 and 1 give 5, or 4 with the flag set, and a Predip row gets 1.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<DualPartACommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var configuration = new InjectConfigurationAdapter<DualPartACommand>(_configuration.InjectConfiguration);
            return positionRow.PositionRowType switch
            {
                PositionRowType.Predip => configuration.PredipInjectExtraVolume(command, positionRow),
                _ => configuration.InjectExtraVolume(command, positionRow) +
                    (command.UsePredipPosition ? 0 : configuration.PredipInjectExtraVolume(command, positionRow))
            };
        }

        public double S1Volume(CommandVolumeCalculationParameters<DualPartACommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }
    }
}
