/*
 * Computes volumes for immobilization inject commands, choosing ligand-inject or
 * low-sample-consumption settings by command type and adding a separate mix configuration for
 * mixed injections. UsedVolume does its own per-row arithmetic instead of using the shared helper.
 * For a mix, one total inject volume is computed first and then split between Variable and Inject
 * rows by the mix fraction. InjectExtraVolume returns 0, and S1Volume defers to
 * Solrato8KVolumeCalculations.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration
{
    public class InjectImmobilizationCommandConfiguration : ICommandConfiguration<InjectImmobilizationCommand>
    {
        private readonly IImmobilizationCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;
        public InjectImmobilizationCommandConfiguration(IImmobilizationCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        /// <summary>
        /// Returns 0; UsedVolume below adds its extras directly and never calls this method.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<InjectImmobilizationCommand> args)
        {
            return 0;
        }

        public double S1Volume(CommandVolumeCalculationParameters<InjectImmobilizationCommand> args)
        {
            return Solrato8KVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }

        public double UsedVolume(CommandVolumeCalculationParameters<InjectImmobilizationCommand> args)
        {
            var command = args.Command;
            var positionRow = args.PositionRow;
            // Only PositionRow is checked here; the switch below reads its row type on every call.
            if (positionRow == null)
                throw new ArgumentNullException(nameof(args), "args.PositionRow is null");
            var contactTime = command.IsContactTimeVariable ? positionRow.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate;
            
            // mixFraction and injectVolume stay 0 for non-mix commands, so a Settle row then
            // yields 0, and an Inject row passes a volume of 0 with a fraction of 0.
            var usedVolume = 0.0;
            var mixFraction = 0;
            var injectVolume = 0D;
            var injectConfig = new InjectConfigurationAdapter<InjectImmobilizationCommand>(command.CommandImmobilizationType == CommandTypeImmobilization.LigandInject ?
                _configuration.LigandInjectConfiguration : _configuration.LowSampleConsumption);
            // The mix adapter is built for every command, so _configuration.Mix must be non-null
            // even when IsMix is false.
            var mixInjectConfig = new InjectConfigurationAdapter<InjectImmobilizationCommand>(_configuration.Mix.MixInjectConfiguration);
            if (command.IsMix)
            {
                mixFraction = command.IsMixFractionVariable ? positionRow.MixFraction : command.MixFraction;
                // The total mix volume is the contact volume plus the mix extra plus both extras
                // of the chosen inject settings; the cases below divide it between rows.
                injectVolume = BaseCommand.CalculateVolume(contactTime, flowRate) + mixInjectConfig.InjectExtraVolumeMix(command, positionRow) +
                    injectConfig.InjectExtraVolume(command, positionRow) + injectConfig.PredipInjectExtraVolume(command, positionRow);
            }
            // Row types without a case leave usedVolume at 0 rather than throwing.
            switch (positionRow.PositionRowType)
            {
                case PositionRowType.Predip:
                    usedVolume = command.IsMix ? mixInjectConfig.PredipInjectExtraVolume(command, positionRow) : injectConfig.PredipInjectExtraVolume(command, positionRow);
                    break;
                case PositionRowType.Variable:
                    // With a mix fraction of 30, this row takes the share 100 - 30 = 70 of
                    // injectVolume and the Inject row takes 30, so the two shares add up to 100.
                    usedVolume = command.IsMix ? BaseCommand.CalculateVolume(injectVolume, 100 - mixFraction, 100) + mixInjectConfig.InjectExtraVolume(command, positionRow) :
                        BaseCommand.CalculateVolume(contactTime, flowRate) + injectConfig.InjectExtraVolume(command, positionRow);
                    usedVolume += (command.UsePredipPosition ? 0 : (command.IsMix ? mixInjectConfig : injectConfig).PredipInjectExtraVolume(command, positionRow));
                    break;
                case PositionRowType.Inject:
                    // The mix adapter's "2" extras are used here, and the predip-2 extra is added
                    // regardless of UsePredipPosition.
                    usedVolume = BaseCommand.CalculateVolume(injectVolume, mixFraction, 100) + mixInjectConfig.InjectExtraVolume2(command, positionRow);
                    usedVolume += mixInjectConfig.PredipInjectExtraVolume2(command, positionRow);
                    break;
                case PositionRowType.Settle:
                    usedVolume = injectVolume;
                    break;
            }
            return usedVolume;
        }
    }
}
