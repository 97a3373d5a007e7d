/*
 * Evaluates the S-position configuration's volume expressions for a command and row. Each
 * evaluation builds its own VolumeCalculatorEvaluator and adds a MixFraction variable.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public class SBlockVolumeCalculator<TCommand> where TCommand: BaseCommand
    {
        private readonly ISPositionConfiguration _configuration;

        public SBlockVolumeCalculator(ISPositionConfiguration configuration)
        {
            _configuration = configuration;
        }

        public double GetVolume(TCommand command, ICommandPositionRow row)
        {
            return Evaluate(command, row, _configuration.Volume);
        }

        public double GetMixVolume(TCommand command, ICommandPositionRow row)
        {
            return Evaluate(command, row, _configuration.VolumeIfMix);
        }
        private static double Evaluate(
            TCommand command,
            ICommandPositionRow row,
            string configurationVolume)
        {
            // MixFraction is the command's fraction on mix rows and the remainder out of 100 on
            // all others. Example: a fraction of 30 gives 30 on a mix row and 70 elsewhere.
            return new VolumeCalculatorEvaluator(command, row)
                .SetVariable("MixFraction", row.PositionRowType == PositionRowType.MixPosition
                    ? command.MixFraction
                    : 100 - command.MixFraction)
                .EvaluateAsDouble(configurationVolume);
        }
    }
}
