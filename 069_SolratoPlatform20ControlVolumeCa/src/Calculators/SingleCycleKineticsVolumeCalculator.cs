/*
 * Computes volumes for single-cycle kinetics commands. The inject configuration is chosen by where
 * the row sits in the cycle: first, middle or last inject. UsedVolume does not use the shared
 * routine. It computes the base volume from contact time and flow rate, then adds this class's own
 * InjectExtraVolume.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class SingleCycleKineticsVolumeCalculator : ICommandVolumeCalculator<SingleCycleKineticsCommand>
    {
        private readonly ISingleCycleKineticsCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public SingleCycleKineticsVolumeCalculator(ISingleCycleKineticsCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }


        public double InjectExtraVolume(CommandVolumeCalculationParameters<SingleCycleKineticsCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;

            // Row 1 uses FirstInject, the row whose number equals ConcentrationsPerCycle uses
            // LastInject, and all other rows use MiddleInjects. With 5 concentrations, row 1 is
            // first, rows 2 to 4 are middle and row 5 is last. With a single concentration, row 1
            // gets FirstInject, because that test comes first.
            var configuration =
                 row.InjectNumber == 1 ? new InjectConfigurationAdapter<SingleCycleKineticsCommand>(_configuration.FirstInject) :
                 row.InjectNumber == command.ConcentrationsPerCycle ? new InjectConfigurationAdapter<SingleCycleKineticsCommand>(_configuration.LastInject) :
                 new InjectConfigurationAdapter<SingleCycleKineticsCommand>(_configuration.MiddleInjects);


            var injectVolume = configuration.InjectExtraVolume(command, row);
            var predipVolume = configuration.PredipInjectExtraVolume(command, row);

            // Predip rows get no special case here. The predip extra is added to every row unless
            // UsePredipPosition is set.
            return injectVolume + (command.UsePredipPosition ? 0 : predipVolume);
        }

        public double S1Volume(CommandVolumeCalculationParameters<SingleCycleKineticsCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<SingleCycleKineticsCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;

            // The Variable flags choose per-row values over command-wide ones, so each row may run
            // with its own contact time and flow rate.
            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;

            return BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + InjectExtraVolume(args);
        }
    }
}
