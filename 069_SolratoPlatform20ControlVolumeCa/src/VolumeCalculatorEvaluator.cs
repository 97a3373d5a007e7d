/*
 * Wraps an ExpressionEvaluator built with the invariant culture, preloaded from a command and
 * position row so that configuration expressions can refer to FlowRate, ContactTime,
 * InjectionVolume and, for InjectAndEluteCommand, Repetitions. The fluent SetVariable overloads
 * let callers add or set variables before EvaluateAsDouble.
 */
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using System.Globalization;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public class VolumeCalculatorEvaluator
    {
        private readonly ExpressionEvaluator _evaluator;

        public VolumeCalculatorEvaluator(
            BaseCommand command,
            ICommandPositionRow positionRow)
        {
            _evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);

            // As in the calculators, a variable flag means the value is taken from the row instead
            // of the command.
            var contactTime = command.IsContactTimeVariable ? positionRow.ContactTime : command.ContactTime;
            var flowRate = command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate;

            // Adding float.Epsilon, about 1.4e-45, makes a zero reach the expression as a tiny
            // positive number and leaves ordinary values effectively unchanged.
            SetVariable(nameof(command.FlowRate), (double) (flowRate + float.Epsilon));
            SetVariable(nameof(command.ContactTime), (double) (contactTime + float.Epsilon));
            // Uses the unadjusted values. Example: contact time 120 and flow rate 30 give 120 / 60
            // × 30 = 60.
            SetVariable("InjectionVolume", contactTime / 60d * flowRate);
            
            if (command is InjectAndEluteCommand ine)
            {
                var repetitions = ine.Repetitions;
                SetVariable(nameof(ine.Repetitions), repetitions);
            }
        }

        /// <summary>
        /// Returns this so that calls can chain; ConfigureEvaluator uses it to set FlowRate and
        /// ContactTime again after construction.
        /// </summary>
        public VolumeCalculatorEvaluator SetVariable(string name, double value)
        {
            _evaluator.SetVariableValue(name, value);
            return this;
        }

        public VolumeCalculatorEvaluator SetVariable(string name, bool value)
        {
            _evaluator.SetVariableValue(name, value);
            return this;
        }

        public VolumeCalculatorEvaluator SetVariable(string name, string value)
        {
            _evaluator.SetVariableValue(name, value);
            return this;
        }

        public double EvaluateAsDouble(string expression)
        {
            return _evaluator.EvaluateNumber(expression);
        }
    }
}
