/*
 * Computes volumes for regeneration commands. The extra inject volume always comes from the one
 * regeneration inject configuration, so no field of the command picks the configuration set. The
 * used volume and S1 volume come from the shared routines.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class RegenerationVolumeCalculator : ICommandVolumeCalculator<RegenerationCommand>
    {
        private readonly ISPositionConfiguration _sBlockConfiguration;
        private readonly IRegenerationCommandConfiguration _configuration;

        public RegenerationVolumeCalculator(IRegenerationCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<RegenerationCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;

            var configuration =
               new InjectConfigurationAdapter<RegenerationCommand>(_configuration.RegenerationInjectConfiguration);

            // Both extras are computed on every call, even when the row type means only one of
            // them is returned.
            var injectVolume = configuration.InjectExtraVolume(command, row);
            var predipVolume = configuration.PredipInjectExtraVolume(command, row);

            // A predip row gets only the predip extra. Any other row gets the inject extra, plus
            // the predip extra unless the command uses a separate predip position. For example,
            // inject 20 and predip 8 give 8 on a predip row, and 28 or 20 on other rows.
            return row.PositionRowType == PositionRowType.Predip
                ? predipVolume
                : injectVolume + (command.UsePredipPosition ? 0 : predipVolume);
        }

        public double S1Volume(CommandVolumeCalculationParameters<RegenerationCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<RegenerationCommand> args)
        {
            return BasicVolumeCalculations.UsedVolume(args, this);
        } 
    }
}
