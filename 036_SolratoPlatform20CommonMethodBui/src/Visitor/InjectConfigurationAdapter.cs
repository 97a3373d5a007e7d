/*
 * Evaluates the extra-volume formulas of an inject configuration for a given command and position
 * row. Each public method reads one formula string from the configuration and passes it to a
 * freshly created evaluator, so variable values never carry over between calls.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class InjectConfigurationAdapter<TCommand> where TCommand : BaseCommand
    {
        /// <summary>
        /// By default the factory builds a CommandConfigurationEvaluator, which presets FlowRate
        /// and ContactTime from the command or the row.
        /// </summary>
        public InjectConfigurationAdapter(IInjectConfiguration configuration)
            : this((c, r) => new CommandConfigurationEvaluator(c, r), configuration)
        {
        }

        /// <summary>
        /// This form lets a caller supply a different evaluator constructor, which is invoked once
        /// per evaluation.
        /// </summary>
        public InjectConfigurationAdapter(EvaluatorFactoryMethod<TCommand> evaluatorFactory, IInjectConfiguration configuration)
        {
            EvaluatorFactory = evaluatorFactory;
            Configuration = configuration;
        }

        public EvaluatorFactoryMethod<TCommand> EvaluatorFactory { get; }
        public IInjectConfiguration Configuration { get; }

        public double InjectExtraVolume(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume);
        }

        public double InjectExtraVolume2(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume2);
        }

        public double InjectExtraVolumeMix(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolumeMix);
        }

        public double PredipInjectExtraVolume(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.PredipInjectExtraVolume);
        }

        public double PredipInjectExtraVolume2(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.PredipInjectExtraVolume2);
        }

        /// <summary>
        /// The formula string is read only here, at call time, so constructing the adapter
        /// evaluates none of the configuration's formulas.
        /// </summary>
        private double EvaluateAsDouble(TCommand command, ICommandPositionRow row, string expression)
        {
            return EvaluatorFactory(command, row).EvaluateAsDouble(expression);
        }
    }
}
