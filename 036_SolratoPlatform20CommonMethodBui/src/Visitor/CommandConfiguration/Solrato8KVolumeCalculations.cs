/*
 * Holds the volume arithmetic shared by most command configurations: S1 volume comes through
 * SBlockVolumeCalculator, and used volume is built from a configuration's InjectExtraVolume.
 * Configurations pass themselves into UsedVolume, so this class calls back into their
 * InjectExtraVolume.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public static class Solrato8KVolumeCalculations
    {
        public static double GetS1Volume<TCommand>(CommandVolumeCalculationParameters<TCommand> parameters, ISPositionConfiguration configuration)
            where TCommand : BaseCommand
        {
            var command = parameters.Command;
            var positionRow = parameters.PositionRow;
            var sBlockVolumeCalculator = new SBlockVolumeCalculator<TCommand>(configuration);
            var flowrate = command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate;
            // A zero effective flow rate returns 0 before the calculator is asked, whether or not
            // the command mixes.
            if (flowrate == 0)
                return 0;
            return !command.IsMix ? sBlockVolumeCalculator.GetVolume(command, positionRow) : sBlockVolumeCalculator.GetMixVolume(command, positionRow);
        }

        public static double UsedVolume<TCommand>(CommandVolumeCalculationParameters<TCommand> args, ICommandConfiguration<TCommand> configuration)
            where TCommand : BaseCommand
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            // This is computed before the switch, so InjectExtraVolume runs even for a row type
            // that then throws.
            var extraVolume = configuration.InjectExtraVolume(args);
            // Predip rows use only the extra, and Variable rows add the contact volume taken from
            // row or command values. Any other row type, such as Inject or Settle, throws
            // ArgumentException.
            return positionRow.PositionRowType switch
            {
                PositionRowType.Predip => extraVolume,
                PositionRowType.Variable => BaseCommand.CalculateVolume(
                    command.IsContactTimeVariable ? positionRow.ContactTime : command.ContactTime,
                    command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate) + extraVolume,
                _ => throw new ArgumentException("Found positioning row of unexpected type while calculating volume.")
            };
        }
    }
}
