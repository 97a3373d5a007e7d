/*
 * Computes how much liquid a poly-part command uses at one position row, as three figures: the
 * used volume, the extra volume per injection and the S1 volume. The used volume comes from the
 * shared BasicVolumeCalculations routine, which is handed this calculator itself. The extra inject
 * volume is picked by the command's part count, then by row type, then by injection part.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
    public class PolyPartVolumeCalculator : ICommandVolumeCalculator<PolyPartCommand>
    {
        private readonly ISPositionConfiguration _sBlockConfiguration;
        private readonly IPolyCommandConfiguration _configuration;    

        public PolyPartVolumeCalculator(IPolyCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
        {
            _configuration = configuration;
            _sBlockConfiguration = sBlockConfiguration;
        }

        public double UsedVolume(CommandVolumeCalculationParameters<PolyPartCommand> args)
        {
            return BasicVolumeCalculations.UsedVolume(args, this);
        }

        public double InjectExtraVolume(CommandVolumeCalculationParameters<PolyPartCommand> args)
        {
            var command = args.Command;
            var row = args.PositionRow;

            // The inject configuration is looked up on every call from NumberOfInjectionParts, so
            // commands with different part counts read different configuration sets.
            var configuration =
               new InjectConfigurationAdapter<PolyPartCommand>(_configuration.GetConfigurationFor(command.NumberOfInjectionParts).InjectConfiguration);

            // Predip rows get only the predip extra, whatever the injection part, so the switch
            // below is never reached for them.
            if (row.PositionRowType == PositionRowType.Predip)
            {
                return configuration.PredipInjectExtraVolume(command, row);
            }

            switch (command.InjectionPart)
            {
                case InjectionPart.A:
                    // Part A also carries the predip extra when no separate predip position is
                    // used. For example, inject 10 and predip 5 give 15 when UsePredipPosition is
                    // false and 10 when it is true.
                    return configuration.InjectExtraVolume(command, row) +
                           (command.UsePredipPosition ? 0 : configuration.PredipInjectExtraVolume(command, row));
                case InjectionPart.B:
                    return configuration.InjectExtraVolume2(command, row);
                case InjectionPart.C:
                    return configuration.InjectExtraVolume3(command, row);
                case InjectionPart.D:
                    return configuration.InjectExtraVolume4(command, row);
                case InjectionPart.E:
                    return configuration.InjectExtraVolume5(command, row);
                // Any other InjectionPart value, including an undefined value cast to the enum,
                // throws.
                default:
                    throw new ArgumentException("Unsupported InjectionPart");
            }
        }

        /// <summary>
        /// S1 volume depends only on the S-position configuration, not on the poly configuration.
        /// </summary>
        public double S1Volume(CommandVolumeCalculationParameters<PolyPartCommand> args)
        {
            return BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
        }
    }
}
