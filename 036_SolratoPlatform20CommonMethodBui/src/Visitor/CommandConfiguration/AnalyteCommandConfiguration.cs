/*
 * Computes per-row volumes for analyte-type commands, using the injection configuration chosen by
 * the command's injection type and, for mixed injections, the mix inject configuration. UsedVolume
 * resolves contact time and flow rate, gathers extra volumes from two InjectConfigurationAdapter
 * instances and builds a total mix volume when mixing. It then returns the part that belongs to
 * the row's type. InjectExtraVolume uses only the injection configuration selected for the
 * command, and S1Volume delegates to Solrato8KVolumeCalculations with the S block configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    /// <summary>
    /// Contains and provide information related with the command.
    /// </summary>
    /// <typeparam name="TCommand">The type of command of this cell.</typeparam>
    public class AnalyteCommandConfiguration<TCommand> : ICommandConfiguration<TCommand> where TCommand : AnalyteCommand
    {
        /// <summary>
        /// Supplies the per-injection-type configurations and the mix inject configuration.
        /// </summary>
        private readonly ISampleCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyteCommandConfiguration{TCommand}"/> class.
        /// </summary>
        public AnalyteCommandConfiguration(ISampleCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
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
        public double InjectExtraVolume(CommandVolumeCalculationParameters<TCommand> args)
        {
            // A new adapter is built on each call around whichever configuration the command's
            // injection type selects.
            var injectConfigurationAdapter = new InjectConfigurationAdapter<TCommand>(GetInjectConfiguration(args.Command, _configuration));
            return injectConfigurationAdapter.InjectExtraVolume(args.Command, args.PositionRow);
        }

        /// <summary>
        /// Calculate the volume used by this position's rows
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public double UsedVolume(CommandVolumeCalculationParameters<TCommand> args)
        {
            TCommand command = args.Command;
            ICommandPositionRow row = args.PositionRow;

            // When the command marks contact time or flow rate as variable, the row's own value
            // replaces the command's value.
            var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
            var flowrate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;

            var usedVolume = 0d;
            var mixFraction = 0;
            var mixVolume = 0d;

            // Two adapters are kept apart: one reads the mix inject configuration, the other the
            // configuration for the command's injection type.
            var mixInjectConfigurationAdapter = new InjectConfigurationAdapter<AnalyteCommand>(_configuration.Mix.MixInjectConfiguration);
            var injectConfigurationAdapter = new InjectConfigurationAdapter<AnalyteCommand>(GetInjectConfiguration(command, _configuration));

            // All extra volumes are computed up front, even those the row type below does not use.
            var mixedInjectVolumee = mixInjectConfigurationAdapter.InjectExtraVolumeMix(command, row);
            var injectedVolumeExtra1 = mixInjectConfigurationAdapter.InjectExtraVolume(command, row);
            var injectedVolumepredip = mixInjectConfigurationAdapter.PredipInjectExtraVolume(command, row);
            var injectedVolumeExtra2 = mixInjectConfigurationAdapter.InjectExtraVolume2(command, row);
            var injectedVolumepredip1 = mixInjectConfigurationAdapter.PredipInjectExtraVolume2(command, row);

            var injectedVolume = injectConfigurationAdapter.InjectExtraVolume(command, row);
            var injectedPreVolume = injectConfigurationAdapter.PredipInjectExtraVolume(command, row);
            // For a command without mixing, mixFraction and mixVolume stay 0, so an Additive row
            // yields 0.
            if (command.IsMix)
            {
                mixFraction = command.IsMixFractionVariable ? row.MixFraction : command.MixFraction;
                // The total mix volume is the contact-time volume plus the mix extra, the
                // injection extra and the predip extra of the injection-type configuration.
                mixVolume = BaseCommand.CalculateVolume(contactTime, flowrate) + mixedInjectVolumee + injectedVolume + injectedPreVolume;
            }
            // Row types not listed here return 0.
            switch (row.PositionRowType)
            {
                case PositionRowType.RunningBuffer:
                    // With mixing, the buffer share is passed as 100 - mixFraction against 100 (a
                    // fraction of 30 gives 70 and 100). The predip extra is counted here only when
                    // the command does not use a separate predip position.
                    usedVolume = command.IsMix ? BaseCommand.CalculateVolume(mixVolume, 100 - mixFraction, 100) + injectedVolumeExtra1 + (!command.UsePredipPosition ? injectedVolumepredip : 0) : BaseCommand.CalculateVolume(contactTime, flowrate) + injectedVolume + (!command.UsePredipPosition ? injectedPreVolume : 0);
                    break;

                case PositionRowType.Additive:
                    // The additive row supplies the whole mix volume.
                    usedVolume = mixVolume;
                    break;

                case PositionRowType.Mixed:
                    // The mixed row takes the mixFraction share, plus its own predip extra unless
                    // a separate predip mix solution position is used.
                    usedVolume = BaseCommand.CalculateVolume(mixVolume, mixFraction, 100) + injectedVolumeExtra2 + (command.UsePredipMixSolutionPosition ? 0 : injectedVolumepredip1);
                    break;

                case PositionRowType.Predip:
                    // A predip row gets only the predip extra, read from the mix adapter when
                    // mixing and from the injection-type adapter otherwise.
                    usedVolume = command.IsMix ? injectedVolumepredip : injectedPreVolume;
                    break;

                case PositionRowType.MixSolutionPredip:
                    usedVolume = injectedVolumepredip1;
                    break;
            }

            return usedVolume;
        }

        private static IInjectConfiguration GetInjectConfiguration(TCommand command, ISampleCommandConfiguration instrumentCommandConfiguration)
        {
            switch (command.InjectionType)
            {
                // The default label shares the HighPerformance branch, so any injection type not
                // listed here uses the high-performance configuration.
                default:
                case InjectionType.HighPerformance:
                    return instrumentCommandConfiguration.HighPerformance;

                case InjectionType.LowSampleConsumption:
                    return instrumentCommandConfiguration.LowSampleConsumption;

                case InjectionType.CleanScreen:
                    return instrumentCommandConfiguration.CleanScreen;
            }
        }


        /// <summary>
        /// Gets the S block injection volume.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public double S1Volume(CommandVolumeCalculationParameters<TCommand> args)
        {
            // The S block volume calculation is shared and takes this command's arguments together
            // with the S position configuration passed in the constructor.
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }
    }
}
