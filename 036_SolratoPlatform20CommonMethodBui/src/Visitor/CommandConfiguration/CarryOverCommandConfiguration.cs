/*
 * Gives carry-over commands their volumes from one inject configuration and the shared S-position
 * settings; used volume goes through Solrato8KVolumeCalculations, which calls back into
 * InjectExtraVolume here.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class CarryOverCommandConfiguration : ICommandConfiguration<Commands.CarryOverCommand>
    {
        private readonly IInjectConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public CarryOverCommandConfiguration(IInjectConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }
        /// <summary>
        /// Only the adapter's plain inject extra is returned, with no predip term and no check of
        /// row type. A Predip row and a Variable row therefore get the same extra, and the Variable
        /// row adds its contact volume on top.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<Commands.CarryOverCommand> args)
        {
            return new InjectConfigurationAdapter<Commands.CarryOverCommand>(_configuration).InjectExtraVolume(args.Command, args.PositionRow);
        }
        public double S1Volume(CommandVolumeCalculationParameters<Commands.CarryOverCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }
        public double UsedVolume(CommandVolumeCalculationParameters<Commands.CarryOverCommand> args)
        {
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
