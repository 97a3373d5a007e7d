/*
 * Computes volumes for classic solvent correction commands. InjectExtraVolume returns zero, while
 * UsedVolume adds the inject and predip extras itself, so these extras appear only inside the used
 * volume. The S1 volume comes from the S-position configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class SolventCorrectionClassicVolumeCalculator : ICommandVolumeCalculator<SolventCorrectionClassicCommand>
    {
        private readonly ISolventCorrectionClassicCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public SolventCorrectionClassicVolumeCalculator(ISolventCorrectionClassicCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Zero, although UsedVolume does include an inject extra for this command.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<SolventCorrectionClassicCommand> args)
        {
            return 0;
        }

        public double S1Volume(CommandVolumeCalculationParameters<SolventCorrectionClassicCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<SolventCorrectionClassicCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;

            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;

            // The row whose inject number equals NumberOfSolutionsPerCycle uses the last-inject
            // configuration, and all others use the regular one. With 4 solutions, rows 1 to 3 are
            // regular and row 4 is last.
            var configuration = row.InjectNumber == command.NumberOfSolutionsPerCycle
                ? _configuration.LastInject
                : _configuration.RegularInject;
         
            var injectConfigurationAdapter = new InjectConfigurationAdapter<SolventCorrectionClassicCommand>(configuration);

            var injectVolume = injectConfigurationAdapter.InjectExtraVolume(command, row);
            var predipVolume = injectConfigurationAdapter.PredipInjectExtraVolume(command, row);

            // The predip extra is always added here, with no UsePredipPosition check and no
            // predip-row case.
            return BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + injectVolume + predipVolume;
        } 
    }
}
