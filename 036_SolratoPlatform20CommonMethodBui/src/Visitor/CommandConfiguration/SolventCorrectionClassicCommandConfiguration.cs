/*
 * Computes solvent-correction volumes with its own UsedVolume, choosing last-inject settings for
 * the final solution of a cycle and regular settings otherwise. InjectExtraVolume returns 0 and is
 * not called by UsedVolume, while S1Volume uses the shared helper.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class SolventCorrectionClassicCommandConfiguration : ICommandConfiguration<SolventCorrectionClassicCommand>
    {
        private readonly ISolventCorrectionClassicCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public SolventCorrectionClassicCommandConfiguration(ISolventCorrectionClassicCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<SolventCorrectionClassicCommand> args)
        {
            return 0;
        }

        public double S1Volume(CommandVolumeCalculationParameters<SolventCorrectionClassicCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<SolventCorrectionClassicCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            var contactTime = command.IsContactTimeVariable ? positionRow.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate;
            // With NumberOfSolutionsPerCycle 4, inject 4 uses LastInject and injects 1 to 3 use
            // RegularInject.
            var configuration =
                new InjectConfigurationAdapter<SolventCorrectionClassicCommand>(positionRow.InjectNumber == command.NumberOfSolutionsPerCycle ?
                    _configuration.LastInject : _configuration.RegularInject);
            var extraVolume = configuration.InjectExtraVolume(command, positionRow);
            var predipExtraVolume = configuration.PredipInjectExtraVolume(command, positionRow);
            // Both extras are always added, with no check of row type or UsePredipPosition. For
            // example, a computed volume of 50 with extras of 3 and 2 gives 55.
            return BaseCommand.CalculateVolume(contactTime, flowRate) + extraVolume + predipExtraVolume;
        }
    }
}
