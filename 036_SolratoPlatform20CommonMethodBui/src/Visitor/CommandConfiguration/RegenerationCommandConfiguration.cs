/*
 * Computes regeneration-command volumes from the regeneration inject settings and the S-position
 * settings. UsedVolume passes this instance to Solrato8KVolumeCalculations.UsedVolume, which calls
 * InjectExtraVolume here and then adds contact volume on Variable rows. Only Predip and Variable
 * rows are accepted.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class RegenerationCommandConfiguration : ICommandConfiguration<RegenerationCommand>
    {
        private readonly IRegenerationCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public RegenerationCommandConfiguration(IRegenerationCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Both extras are computed up front. A Predip row returns the predip extra alone; any
        /// other row returns the inject extra plus the predip extra unless UsePredipPosition is
        /// set. With extras of 6 and 2, that gives 2 on a Predip row, and 8 elsewhere, or 6 with
        /// the flag set.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<RegenerationCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var configuration = new InjectConfigurationAdapter<RegenerationCommand>(_configuration.RegenerationInjectConfiguration);
            var extraVolume = configuration.InjectExtraVolume(command, positionRow);
            var predipExtraVolume = configuration.PredipInjectExtraVolume(command, positionRow);
            return positionRow.PositionRowType switch
            {
                PositionRowType.Predip => predipExtraVolume,
                _ => extraVolume  + (command.UsePredipPosition ? 0 : predipExtraVolume)
            };

        }

        public double S1Volume(CommandVolumeCalculationParameters<RegenerationCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<RegenerationCommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
