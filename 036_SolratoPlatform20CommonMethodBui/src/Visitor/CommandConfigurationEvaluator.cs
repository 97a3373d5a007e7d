/*
 * Builds an expression evaluator preloaded with a command's flow rate and contact time, so
 * configuration formulas can refer to FlowRate and ContactTime by name. Each value comes from the
 * position row when the command marks it variable, and from the command itself otherwise.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class CommandConfigurationEvaluator
    {
        private readonly ExpressionEvaluator _evaluator;

        public CommandConfigurationEvaluator(BaseCommand command, ICommandPositionRow positionRow)
        {
            _evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);

            var contactTime = command.IsContactTimeVariable
                ? positionRow.ContactTime
                : command.ContactTime;

            var flowRate = command.IsFlowRateVariable
                ? positionRow.FlowRate
                : command.FlowRate;

            // Single.Epsilon is about 1.4e-45, so adding it turns a zero rate into a tiny positive
            // value, while a rate such as 5 rounds back to exactly 5.
            SetVariable("FlowRate", flowRate + Single.Epsilon);
            SetVariable("ContactTime", contactTime + Single.Epsilon);
        }

        public void SetVariable(string name, double value)
        {
            _evaluator.SetVariableValue(name, value);
        }

        public void SetVariable(string name, bool value)
        {
            _evaluator.SetVariableValue(name, value);
        }

        public void SetVariable(string name, string value)
        {
            _evaluator.SetVariableValue(name, value);
        }

        public double EvaluateAsDouble(string expression)
        {
            return _evaluator.EvaluateNumber(expression);
        }
    }
}
