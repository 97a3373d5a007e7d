using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    /// <summary>
    /// Contains and provide information related with the command.
    /// </summary>
    public class EnhancementCommandConfiguration : ICommandConfiguration<EnhancementCommand> 
    {
        private readonly IEnhancementCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnhancementCommandConfiguration"/> class.
        /// </summary>
        public EnhancementCommandConfiguration(IEnhancementCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        #endregion

        /// <summary>
        /// Gets the extra volume to be injected
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<EnhancementCommand> args)
        {
            EnhancementCommand command = args.Command;
            ICommandPositionRow row = args.PositionRow;

            var injectConfigurationAdapter = new InjectConfigurationAdapter<EnhancementCommand>(_configuration.EnhancementInjectConfiguration);
            var volume = injectConfigurationAdapter.InjectExtraVolume(command, row);
            var predipVolume = injectConfigurationAdapter.PredipInjectExtraVolume(command, row);
            // A pre-dip row holds only the pre-dip volume.
            if (row.PositionRowType == PositionRowType.Predip)
            {
                return predipVolume;
            }

            // Without a separate pre-dip position, the pre-dip volume is drawn from this row as
            // well.
            return volume + (command.UsePredipPosition ? 0 : predipVolume);
        }

        /// <summary>
        /// Gets the S block injection volume.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public double S1Volume(CommandVolumeCalculationParameters<EnhancementCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        /// <summary>
        /// Calculate the volume used by this position's rows
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public double UsedVolume(CommandVolumeCalculationParameters<EnhancementCommand> args)
        {
            // Delegates to the shared calculation and passes this instance so it can use the
            // injection volumes defined here.
            return Solrato8KVolumeCalculations.UsedVolume(args, this);
        }
    }
}
