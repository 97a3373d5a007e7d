using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Expressions;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Assigns expression value to variable.
	/// </summary>
	internal class VariableAssignmentCommand : CommandBase
	{
		#region fields

		private readonly string _name;
		private readonly string _expression;
		private Token _value;

		#endregion fields


		/// <summary>
		/// Name of the variable.
		/// </summary>
		public string Name => _name;
		/// <summary>
		/// Value of variable.
		/// </summary>
		public Token Value => _value;


		/// <summary>
		/// Constructs the command by extracting the elements from the command line.
		/// </summary>
		/// <param name="commandDefinitionLine">Command line to extract variable and expression from.</param>
		/// <param name="lineNumber">Current line number in the command set.</param>
		public VariableAssignmentCommand(string commandDefinitionLine, int lineNumber)
			: base(commandDefinitionLine, lineNumber)
		{
			// Only the first '=' separates name and expression, so the expression may contain
			// further '=' signs.
			int equalCharacterPosition = commandDefinitionLine.IndexOf('=');
			if (equalCharacterPosition == -1)
			{
				throw new RtfReportException(
					RtfReportExceptionType.MissingEqualCharacterInVariableAssignment,
					lineNumber, commandDefinitionLine);
			}

			if (equalCharacterPosition == 0)
			{
				throw new RtfReportException(
					RtfReportExceptionType.MissingVariableNameInAssignment,
					lineNumber, commandDefinitionLine);
			}

			_name = commandDefinitionLine.Substring(0, equalCharacterPosition).Trim();
			_expression = commandDefinitionLine.Substring(equalCharacterPosition + 1).Trim();
		}

		/// <summary>
		/// Performs the variable assignment.
		/// </summary>
		/// <param name="batchEvaluator">The batch evaluator to use when evaluating the result.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void OnRun(BatchEvaluator batchEvaluator)
		{
			// A scalar assignment must not shadow an existing array variable of the same name.
			if (batchEvaluator.IsArrayVariable(_name))
				throw new RtfReportException(RtfReportExceptionType.CannotCreateAVariableWithSameNameAsAnArrayVariable);

			Token value;
			try
			{
				value = batchEvaluator.Evaluate(_expression);
				// Check if the evaluated variable is an error
				if (value.IsError())
				{
					// The original error with its location is logged once; later readers of the
					// variable see a generic message.
					LogException(batchEvaluator, value);
					// Create an error string without any location information
					value = new Token(value.ExceptionType, "Error in previous assignment of variable.");
				}
			}
			catch (Exception e)
			{
				// Any exception makes the variable #NA, so later commands still find it defined.
				value = Token.CreateNA("#NA");
				LogException(batchEvaluator, e);
			}

			// Assign value to variable in BatchEvaluator variable collection.
			value = value.Clone();
			batchEvaluator.Variables.SetVariableValue(_name, value);
			// The same value is stored both as variable and as formatted value so templates and
			// expressions agree.
			batchEvaluator.FormattedVariableValues.AddOrReplace(_name, value);
			_value = value;
			batchEvaluator.Log(_name + "=" + value.GetString(batchEvaluator.NumberFormat));

			if (batchEvaluator.UseAllVariablesAsResults)
			{
				// When all variables are results, every assignment is also written to the current
				// result item.
				batchEvaluator.SetCurrentResultItemValue(_name, value, false);
			}
		}
	}
}
