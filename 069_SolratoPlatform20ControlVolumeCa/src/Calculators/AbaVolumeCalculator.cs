/*
 * Computes how much liquid an ABA command uses at a given position row. It turns contact time and
 * flow rate into a volume and adds extra volumes from the inject configuration. UsedVolume
 * branches on the row type: predip rows get only the predip extra volume, and flanking-injection
 * rows add flanking, contact and dissociation time together. Every other row type uses contact
 * time alone. S1Volume goes to the shared S-block calculation. InjectExtraVolume always reports
 * zero because UsedVolume adds its own extras.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public class AbaVolumeCalculator : ICommandVolumeCalculator<AbaCommand> {
        private readonly IAbaCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public AbaVolumeCalculator(IAbaCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration) {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<AbaCommand> args) => 0;

        public double S1Volume(CommandVolumeCalculationParameters<AbaCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

        public double UsedVolume(CommandVolumeCalculationParameters<AbaCommand> args) {
            var command = args.Command;
            var row = args.PositionRow;
            // Each Is...Variable flag picks the per-row value over the command's fixed value; the
            // flanking contact time takes the row's ContactTime when its flag is set.
            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            var flankingContactTime = command.IsFlankingContactTimeVariable ? row.ContactTime : command.FlankingContactTime;
            var dissociationTime = command.IsDissociationTimeVariable ? row.DissociationTime : command.DissociationTime;
            var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;
            var config = new InjectConfigurationAdapter<AbaCommand>(_configuration.InjectConfiguration);

            var predipExtraVolume = config.PredipInjectExtraVolume(command, row);
            switch(row.PositionRowType) {
                case PositionRowType.Predip: return predipExtraVolume;
                case PositionRowType.FlankingInjection: {
                    // Flanking rows take contact time and flow rate from the cycle's first
                    // injection row, replacing the values read from the flanking row above.
                    var injectRow = args.CycleData.GetFirstRowOfType(PositionRowType.Injection);
                    contactTime = command.IsContactTimeVariable ? injectRow.ContactTime : command.ContactTime;
                    flowRate = command.IsFlowRateVariable ? injectRow.FlowRate : command.FlowRate;

                    // Example: flanking 30, contact 60 and dissociation 90 at flow rate 20 give
                    // 180, so the base volume is 180 * 20 / 60 = 60.
                    var combinedFlankingContactTime = flankingContactTime + contactTime + dissociationTime;

                    // The evaluator's FlowRate and ContactTime variables are set to the injection
                    // flow rate and the combined time, so the second extra-volume expression is
                    // evaluated over the whole flanking span rather than the row's own values.
                    var extraVolume = config
                        .ConfigureEvaluator(cfg => cfg.SetVariable(nameof(row.FlowRate), flowRate).SetVariable(nameof(row.ContactTime), combinedFlankingContactTime))
                        .InjectExtraVolume2(command, row);
                    // The predip extra is added here only when no separate predip position is
                    // used; when one is used, the Predip row above returns it on its own.
                    return BasicVolumeCalculations.CalculateVolume(combinedFlankingContactTime, flowRate) + extraVolume + (command.UsePredipPosition ? 0 : predipExtraVolume);
                }
                default: return BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + config.InjectExtraVolume(command, row);
            }
        }
    }
}
