/*
 * Computes the volumes an AbaCommand needs for each position row. The inject extra volume is
 * always zero, and the S1 volume is passed to a shared helper along with the S-position
 * configuration. UsedVolume chooses each timing and flow value from either the row or the command,
 * then adds extra volumes from an adapter over the inject configuration. The row type decides
 * which volume terms are added together.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class AbaCommandConfiguration : ICommandConfiguration<AbaCommand>
    {
        private readonly IAbaCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public AbaCommandConfiguration(IAbaCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// This method always returns zero. Extra inject volume for this command is added inside
        /// UsedVolume instead, through the inject configuration adapter.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<AbaCommand> args)
        {
            const double extraVolume = 0;
            return extraVolume;
        }

        public double S1Volume(CommandVolumeCalculationParameters<AbaCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<AbaCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;

            // Each of these four values comes from the position row when the command marks it
            // variable, and otherwise from the command's fixed setting.
            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            var flankingContactTime = command.IsFlankingContactTimeVariable ? row.ContactTime : command.FlankingContactTime;
            var dissocationTime = command.IsDissociationTimeVariable ? row.DissociationTime : command.DissociationTime;
            var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;

            // The predip extra volume is computed once here because both the Predip and the Ligand
            // branches use it.
            var configuration = new InjectConfigurationAdapter<AbaCommand>(_configuration.InjectConfiguration);
            var predipInjectExtraVolume = configuration.PredipInjectExtraVolume(command, row);
            switch (row.PositionRowType)
            {
                // A predip row uses only the predip extra volume, with no flow-based volume.
                case PositionRowType.Predip:
                    {
                        return predipInjectExtraVolume;
                    }

                case PositionRowType.Ligand:
                    {
                        var injectExtraVolume2 = configuration.InjectExtraVolume2(command, row);
                        // For a ligand row, the contact time is taken again, this time from the
                        // cycle's first sample row instead of the ligand row. For example, a
                        // flanking time of 30, a contact time of 60 and a dissociation time of 10
                        // give CalculateVolume a total time of 100.
                        var sampleRow = args.CycleData.GetFirstRowOfType(PositionRowType.Sample);
                        contactTime = command.IsContactTimeVariable ? sampleRow.ContactTime : command.ContactTime;
                        var caluclatedVolume = BaseCommand.CalculateVolume(flankingContactTime + contactTime + dissocationTime, flowRate);
                        // The predip extra volume is added here only when the command has no
                        // separate predip position. With a predip position, that volume is counted
                        // on the predip row instead.
                        return caluclatedVolume + injectExtraVolume2 + (command.UsePredipPosition ? 0 : predipInjectExtraVolume);
                    }

                default:
                    {
                        // Every other row type uses only its own contact time plus the general
                        // inject extra volume.
                        return BaseCommand.CalculateVolume(contactTime, flowRate) + configuration.InjectExtraVolume(command, row);
                    }
            }
        }
    }
}
