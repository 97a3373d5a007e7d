/*
 * Computes the volume an analyte command uses from each position row, choosing the inject
 * configuration by injection type. For mixed injections it splits a common mix solution volume
 * between the sample and the mix solution by the mix fraction. UsedVolume reads every extra volume
 * up front, from both the mix configuration and the type-specific configuration, then picks the
 * combination that fits the row type. InjectExtraVolume returns the plain extra of the
 * type-specific configuration, and S1Volume goes to the shared S-block calculation.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public class AnalyteVolumeCalculator<TCommand> : ICommandVolumeCalculator<TCommand> where TCommand : AnalyteCommand {
        private readonly ISampleCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public AnalyteVolumeCalculator(ISampleCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration) {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<TCommand> args) { 
            var config = new InjectConfigurationAdapter<TCommand>(GetInjectConfiguration(args.Command, _configuration));
            return config.InjectExtraVolume(args.Command, args.PositionRow);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<TCommand> args) {
            var command = args.Command;
            var row = args.PositionRow;
            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;

            // Row types the switch below does not handle return this initial zero.
            double volume = 0;
            int mixFraction = 0;
            double mixSolutionVolume = 0;

            var mixConfig = new InjectConfigurationAdapter<AnalyteCommand>(_configuration.Mix.MixInjectConfiguration);
            var config = new InjectConfigurationAdapter<AnalyteCommand>(GetInjectConfiguration(command, _configuration));

            // All extras are read even when the command does not mix; for a non-mix command only
            // extraVolume and puffer1ExtraVolume reach an injection or predip result.
            var mixExtraVolume = mixConfig.InjectExtraVolumeMix(command, row);
            var extraVolumeMix = mixConfig.InjectExtraVolume(command, row);
            var puffer1ExtraVolumeMix = mixConfig.PredipInjectExtraVolume(command, row);
            var mixSolutionExtraVolumeMix = mixConfig.InjectExtraVolume2(command, row);
            var puffer2MixExtraVolumeMix = mixConfig.PredipInjectExtraVolume2(command, row);

            var extraVolume = config.InjectExtraVolume(command, row);
            var puffer1ExtraVolume = config.PredipInjectExtraVolume(command, row);

            if(command.IsMix) {
                mixFraction = command.IsMixFractionVariable ? row.MixFraction : command.MixFraction;
                // Total mix solution volume: the base volume from contact time and flow rate plus
                // the mix, inject and predip extras. It stays zero when the command does not mix,
                // so mix rows then yield only their extras.
                mixSolutionVolume = BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) +
                    mixExtraVolume + extraVolume + puffer1ExtraVolume;
            }

            switch(row.PositionRowType) {
                case PositionRowType.Injection: {
                    // With mixing, the sample's share is (100 - mixFraction) percent of the mix
                    // solution volume. For example, contact 60, flow 30 and no extras give 30, and
                    // mix fraction 20 leaves 30 * 80 / 100 = 24. The predip extra is added only
                    // when no predip position is used.
                    volume = command.IsMix ?
                        BasicVolumeCalculations.CalculateVolume(mixSolutionVolume, 100 - mixFraction, 100) + extraVolumeMix + (command.UsePredipPosition ? 0 : puffer1ExtraVolumeMix)
                        : BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + extraVolume + (command.UsePredipPosition ? 0 : puffer1ExtraVolume);
                    break;
                }
                case PositionRowType.MixPosition: {
                    volume = mixSolutionVolume;
                    break;
                }
                case PositionRowType.MixSolution: {
                    // The mix solution row takes the remaining mixFraction percent, 30 * 20 / 100
                    // = 6 in the same example, so the two shares add up to the mix solution volume
                    // before their own extras.
                    volume = BasicVolumeCalculations.CalculateVolume(mixSolutionVolume, mixFraction, 100) + mixSolutionExtraVolumeMix + (command.UsePredipMixSolutionPosition ? 0 : puffer2MixExtraVolumeMix);
                    break;
                }
                case PositionRowType.Predip: {
                    // Predip uses the mix configuration's predip extra when mixing and the
                    // type-specific one otherwise.
                    volume = command.IsMix ? puffer1ExtraVolumeMix : puffer1ExtraVolume;
                    break;
                }
                case PositionRowType.PredipMixSolution: {
                    volume = puffer2MixExtraVolumeMix;
                    break;
                }
            }

            return volume;
        }

        /// <summary>
        /// LowSampleConsumption and CleanScreen map to their own configurations; any other
        /// injection type falls back to HighPerformance.
        /// </summary>
        private static IInjectConfiguration GetInjectConfiguration(TCommand command, ISampleCommandConfiguration instrumentCommandConfiguration) =>
            command.InjectionType switch {
                InjectionType.LowSampleConsumption => instrumentCommandConfiguration.LowSampleConsumption,
                InjectionType.CleanScreen => instrumentCommandConfiguration.CleanScreen,
                _ => instrumentCommandConfiguration.HighPerformance
            };

        public double S1Volume(CommandVolumeCalculationParameters<TCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
    }
}
