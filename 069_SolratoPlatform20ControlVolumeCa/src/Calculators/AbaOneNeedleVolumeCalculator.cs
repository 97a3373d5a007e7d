/*
 * Computes the volume an AbaCommand uses for one position row on a one-needle setup. Contact,
 * flanking contact and dissociation times and the flow rate each come from the row when the
 * command marks them variable, otherwise from the command. The row's type then picks the formula:
 * predip rows give only the predip extra volume, flanking-injection rows combine flanking contact
 * and dissociation time at the first wash row's flow rate, and all other rows use contact time and
 * flow rate plus an extra volume. Extra volumes are configuration expressions evaluated through
 * InjectConfigurationAdapter.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class AbaOneNeedleVolumeCalculator : ICommandVolumeCalculator<AbaCommand>
    {
        private readonly IAbaOneNeedleCommandConfiguration _configuration;
        /// <summary>
        /// Used only by S1Volume.
        /// </summary>
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public AbaOneNeedleVolumeCalculator(
            IAbaOneNeedleCommandConfiguration configuration,
            ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double UsedVolume(CommandVolumeCalculationParameters<AbaCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;
            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            // When variable, the flanking contact time is read from the row's ContactTime, the
            // same field as the normal contact time.
            var flankingContactTime = command.IsFlankingContactTimeVariable ? row.ContactTime : command.FlankingContactTime;
            var dissociationTime = command.IsDissociationTimeVariable ? row.DissociationTime : command.DissociationTime;
            var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;
            // A new adapter is built on each call over the inject configuration, using the default
            // evaluator factory.
            var adapter = new InjectConfigurationAdapter<AbaCommand>(_configuration.InjectConfiguration);
            
            // Computed before the switch because it serves two branches: it is the whole result
            // for predip rows, and it is added to the flanking volume when the command does not
            // use a predip position.
            var predipVolume = adapter.PredipInjectExtraVolume(
                command,
                row);
            switch (row.PositionRowType)
            {
                case PositionRowType.Predip:
                    return predipVolume;
                case PositionRowType.FlankingInjection:
                {
                    // For a variable flow rate the flanking volume uses the first wash row of the
                    // cycle, not the flanking row itself.
                    var dissociationPositionRow = args.CycleData.GetFirstRowOfType(PositionRowType.Wash);
                    flowRate = command.IsFlowRateVariable
                        ? dissociationPositionRow.FlowRate
                        : command.FlowRate;

                    // Example: flanking contact 60 and dissociation 120 give a combined time of
                    // 180, which sets both the base volume and the ContactTime seen by the
                    // extra-volume expression.
                    var combinedFlankingContactTime = flankingContactTime + dissociationTime;
                    var associationVolume = BasicVolumeCalculations.CalculateVolume(
                        combinedFlankingContactTime,
                        flowRate)
                                        + adapter
                                            .ConfigureEvaluator(cfg => cfg
                                                .SetVariable("FlowRate", flowRate)
                                                .SetVariable("ContactTime", combinedFlankingContactTime))
                                            .InjectExtraVolume2(command, row)
                                        + (command.UsePredipPosition ? 0 : predipVolume);

                    //association + dissociation volume
                    return associationVolume;
                }
                // Every other row type uses its own contact time and flow rate plus the first
                // extra-volume expression.
                default:
                    return BasicVolumeCalculations.CalculateVolume(contactTime, flowRate)
                           + adapter.InjectExtraVolume(
                               command,
                               row);
            }
        }

        /// <summary>
        /// Reports no separate extra volume; UsedVolume already adds the configured extra volumes.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<AbaCommand> args)
        {
            return 0;
        }

        /// <summary>
        /// Delegates to the shared S1 helper with the S-position configuration.
        /// </summary>
        public double S1Volume(CommandVolumeCalculationParameters<AbaCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }
    }
}
