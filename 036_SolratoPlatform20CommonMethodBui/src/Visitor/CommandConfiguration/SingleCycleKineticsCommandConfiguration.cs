/*
 * Computes single-cycle kinetics volumes, where each injection in a cycle picks first, middle or
 * last inject settings by its InjectNumber. UsedVolume does not go through
 * Solrato8KVolumeCalculations: it adds contact volume to InjectExtraVolume for any row type, so no
 * row type is rejected. Only S1Volume uses the shared helper.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class SingleCycleKineticsCommandConfiguration : ICommandConfiguration<SingleCycleKineticsCommand>
    {
        private readonly ISingleCycleKineticsCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public SingleCycleKineticsCommandConfiguration(ISingleCycleKineticsCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<SingleCycleKineticsCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var firstInjectConfiguration = new InjectConfigurationAdapter<SingleCycleKineticsCommand>(_configuration.FirstInject);
            var middleInjectConfiguration = new InjectConfigurationAdapter<SingleCycleKineticsCommand>(_configuration.MiddleInjects);
            var lastInjectConfiguration = new InjectConfigurationAdapter<SingleCycleKineticsCommand>(_configuration.LastInject);
            // With ConcentrationsPerCycle 5, inject 1 uses FirstInject, injects 2 to 4 use
            // MiddleInjects and inject 5 uses LastInject. With ConcentrationsPerCycle 1, the first
            // arm matches first, so FirstInject is chosen.
            var currentInjectConfiguration = positionRow.InjectNumber switch
            {
                1 => firstInjectConfiguration,
                var x when x == command.ConcentrationsPerCycle => lastInjectConfiguration,
                _ => middleInjectConfiguration
            };

            var extraVolume = currentInjectConfiguration.InjectExtraVolume(command, positionRow);
            var predipExtraVolume = currentInjectConfiguration.PredipInjectExtraVolume(command, positionRow);
            // There is no row-type check here: the predip extra is added whenever
            // UsePredipPosition is false, on every row.
            return extraVolume  + (command.UsePredipPosition ? 0 : predipExtraVolume);
        }

        public double S1Volume(CommandVolumeCalculationParameters<SingleCycleKineticsCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<SingleCycleKineticsCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var contactTime = command.IsContactTimeVariable ? positionRow.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate;
            // Contact time and flow rate come from the row when they are flagged as variable, and
            // from the command otherwise.
            return BaseCommand.CalculateVolume(contactTime, flowRate) + InjectExtraVolume(args);
        }
    }
}
