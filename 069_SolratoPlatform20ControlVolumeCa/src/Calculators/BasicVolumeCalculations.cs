/*
 * Shared helpers that turn a contact time and flow rate into a volume and split a volume by a
 * percentage. The class also holds the standard used-volume rule that several command calculators
 * delegate to. The S1 helper builds a new S-block calculator on each call and picks its mix or
 * plain variant from the command's IsMix flag.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public static class BasicVolumeCalculations {

        /// <summary>
        /// Rounds to three decimals, with banker's rounding by default, and formats with the
        /// invariant culture so the decimal separator is always a point; e.g. 7 and 11 give 77 / 60
        /// = 1.2833..., written as "1.283".
        /// </summary>
        public static string CalculateVolumeAsInvariantString(int contactTime, int flowRate)
            => Math.Round((double)contactTime * flowRate / 60, 3).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Casting to double before multiplying avoids integer overflow and integer division; e.g.
        /// contact time 120 and flow rate 30 give 120 * 30 / 60 = 60.
        /// </summary>
        public static double CalculateVolume(int contactTime, int flowRate)
            => (double)contactTime * flowRate / 60;

        /// <summary>
        /// Computes multiplikatorOne * multiplicatorTwo / divisionValue in double arithmetic, so a
        /// zero divisor yields infinity or NaN rather than an exception; callers pass 100 to take a
        /// percentage.
        /// </summary>
        public static double CalculateVolume(double multiplikatorOne, int multiplicatorTwo, int divisionValue)
            => (double)multiplikatorOne * multiplicatorTwo / divisionValue;

        public static double GetS1Volume<TCommand>(CommandVolumeCalculationParameters<TCommand> parameters, ISPositionConfiguration configuration)
            where TCommand : BaseCommand {
            var command = parameters.Command;
            var row = parameters.PositionRow;
            var sBlockVolumeCalculator = new SBlockVolumeCalculator<TCommand>(configuration);
            return !command.IsMix ? sBlockVolumeCalculator.GetVolume(command, row) : sBlockVolumeCalculator.GetMixVolume(command, row);
        }

        /// <summary>
        /// The configuration argument is the calling calculator itself, so each command's
        /// InjectExtraVolume decides the extras and this method adds the base volume. Injection
        /// rows get volume plus extras, predip rows get only the extras, and any other row type
        /// throws ArgumentException.
        /// </summary>
        public static double UsedVolume<TCommand>(CommandVolumeCalculationParameters<TCommand> args, ICommandVolumeCalculator<TCommand> configuration)
            where TCommand : BaseCommand {
            var command = args.Command;
            var row = args.PositionRow;
            
            var extraVolume = configuration.InjectExtraVolume(args);

            switch(row.PositionRowType) {
                case PositionRowType.Injection: {
                    var contactTime = command.IsContactTimeVariable ? row.ContactTime : command.ContactTime;
                    var flowRate = command.IsFlowRateVariable ? row.FlowRate : command.FlowRate;
                    return CalculateVolume(contactTime, flowRate) + extraVolume;
                }
                case PositionRowType.Predip:
                    return extraVolume;
                default:
                    throw new ArgumentException($"Found positioning row of unexpected type while calculating volume.");
            }
        }
    }
}
