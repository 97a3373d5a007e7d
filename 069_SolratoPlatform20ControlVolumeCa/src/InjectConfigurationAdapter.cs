/*
 * Evaluates the expression strings in an IInjectConfiguration against a command and its position
 * row. A factory delegate creates a new VolumeCalculatorEvaluator for each evaluation.
 * ConfigureEvaluator returns a new adapter whose factory runs extra setup after the base factory,
 * which leaves the original adapter unchanged and allows chaining. Every public volume method
 * passes one configuration property to the shared EvaluateAsDouble.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using System;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public class InjectConfigurationAdapter<TCommand> where TCommand: BaseCommand
    {
        /// <summary>
        /// The default factory builds a VolumeCalculatorEvaluator, which seeds FlowRate,
        /// ContactTime and InjectionVolume from the command and row.
        /// </summary>
        public InjectConfigurationAdapter(IInjectConfiguration configuration) : this(
            (c, r) => new VolumeCalculatorEvaluator(c, r), configuration)
        {
        }

        public InjectConfigurationAdapter(
            EvaluatorFactoryMethod<TCommand> evaluatorFactory,
            IInjectConfiguration configuration)
        {
            EvaluatorFactory = evaluatorFactory;
            Configuration = configuration;
        }

        public EvaluatorFactoryMethod< TCommand> EvaluatorFactory { get; }

        public IInjectConfiguration Configuration { get; }

        public InjectConfigurationAdapter<TCommand> ConfigureEvaluator(
            Func<VolumeCalculatorEvaluator, VolumeCalculatorEvaluator> configurator)
        {
            // The configurator runs on each freshly built evaluator after the base factory has
            // seeded it, so its variables are set last; chained calls stack in the order they were
            // made.
            return new(
                (c, r) => configurator(EvaluatorFactory(c, r)),
                Configuration);
        }
        
        public double InjectExtraVolume(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume);
        }

        public double InjectExtraVolume2(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume2);
        }

        public double InjectExtraVolume3(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume3);
        }

        public double InjectExtraVolume4(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume4);
        }
        public double InjectExtraVolume5(TCommand command, ICommandPositionRow row)
        {
            return EvaluateAsDouble(command, row, Configuration.InjectExtraVolume5);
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
        /// Zero-flow guard: if the effective flow rate is 0 and the expression text contains
        /// "FlowRate", the result is 1 and nothing is evaluated. The check is a case-sensitive
        /// substring match. Example: at flow 0, "FlowRate*2" yields 1, while "5" is still evaluated
        /// to 5.
        /// </summary>
        private double EvaluateAsDouble(TCommand command, ICommandPositionRow row, string expression)
        {
            return (command.IsFlowRateVariable ? row.FlowRate : command.FlowRate) != 0 ||
                   !expression.Contains("FlowRate")
                ? EvaluatorFactory(command, row).EvaluateAsDouble(expression)
                : 1;
        }
    }
}
