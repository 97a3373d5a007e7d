/*
 * Computes volumes for one part of a dual command. Part A takes the first set of extra volumes
 * from the dual inject configuration, and any other part takes the second set. Used volume follows
 * the shared injection/predip rule, which calls back into InjectExtraVolume here.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public class DualPartVolumeCalculator : ICommandVolumeCalculator<DualPartCommand> {
        private readonly IDualCommandConfiguration _configuration;
        private readonly ISPositionConfiguration _sBlockConfiguration;

        public DualPartVolumeCalculator(IDualCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration) {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double UsedVolume(CommandVolumeCalculationParameters<DualPartCommand> args) {
            return BasicVolumeCalculations.UsedVolume(args, this);
        }

        /// <summary>
        /// Predip rows get only the predip extra from their part's set, without any inject extra.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<DualPartCommand> args) {
            var command = args.Command;
            var row = args.PositionRow;
            var config = new InjectConfigurationAdapter<DualPartCommand>(_configuration.InjectConfiguration);

            if(row.PositionRowType == PositionRowType.Predip && command.InjectionPart == InjectionPart.A) {
                return config.PredipInjectExtraVolume(command, row);
            }
            else if(row.PositionRowType == PositionRowType.Predip && command.InjectionPart == InjectionPart.B) {
                return config.PredipInjectExtraVolume2(command, row);
            }
            else if(command.InjectionPart == InjectionPart.A) {
                // Part A injection rows get the first inject extra plus the first predip extra
                // when no predip position is used.
                return config.InjectExtraVolume(command, row) + (command.UsePredipPosition ? 0 : config.PredipInjectExtraVolume(command, row));
            }
            // Every part other than A, on any non-predip row, uses the second inject extra and
            // adds the second predip extra under the same UsePredipPosition rule.
            return config.InjectExtraVolume2(command, row) + (command.UsePredipPosition ? 0 : config.PredipInjectExtraVolume2(command, row));
        }

        public double S1Volume(CommandVolumeCalculationParameters<DualPartCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

    }
}
