/*
 * Reports zero for every volume, so wait commands draw no used or S1 volume, and the class takes
 * no configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class WaitCommandConfiguration : ICommandConfiguration<WaitCommand>
    {
        public double InjectExtraVolume(CommandVolumeCalculationParameters<WaitCommand> args)
        {
            return 0;
        }

        public double S1Volume(CommandVolumeCalculationParameters<WaitCommand> args)
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 for any row type, whereas the shared helper throws for rows other than Predip
        /// and Variable.
        /// </summary>
        public double UsedVolume(CommandVolumeCalculationParameters<WaitCommand> args)
        {
            return 0;
        }
    }
}
