/*
 * Evaluates the S-position volume formulas from configuration for one command on one position row.
 * Each call builds a new evaluator holding the command's flow rate and contact time, then adds
 * MixFraction before evaluating the chosen formula.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class SBlockVolumeCalculator<TCommand> where TCommand : BaseCommand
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

        private static double Evaluate(TCommand command, ICommandPositionRow row, string configurationVolume)
        {
            var evaluator = new CommandConfigurationEvaluator(command, row);
            // S1 rows take the command's MixFraction, and every other row takes its complement to
            // 100; a fraction of 30 gives 30 on S1 and 70 on other rows.
            evaluator.SetVariable("MixFraction", row.PositionRowType == Common.Positioning.PositionRowType.S1 ? command.MixFraction : 100 - command.MixFraction);

            var evaluate = evaluator.EvaluateAsDouble(configurationVolume);
            return evaluate;
        }
    }
}
