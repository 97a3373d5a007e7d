using System;
using System.Diagnostics.CodeAnalysis;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Sets whether all variables are to be used as results.
	/// </summary>
	internal class UseAllResultsCommand : CommandBase
	{
		#region fields

		private readonly string _expression;

		#endregion fields


		/// <summary>
		/// Constructs the UseAllResults command.
		/// <para>
		/// Sets if all variables and results are to be used as results or if only the
		/// set result command shall be used.
		/// </para>
		/// </summary>
		/// <param name="commandDefinitionLine">Command line to extract condition from.</param>
		/// <param name="lineNumber">Current line number in the command set.</param>
		public UseAllResultsCommand(string commandDefinitionLine, int lineNumber)
			: base(commandDefinitionLine, lineNumber)
		{
			// The argument is the text after the first space; a missing argument fails at parse
			// time rather than run time.
			int argumentStartPosition = commandDefinitionLine.IndexOf(' ');
			if (argumentStartPosition == -1)
				throw new RtfReportException(RtfReportExceptionType.MissingUseAllResultsParameter, lineNumber, commandDefinitionLine);

			_expression = commandDefinitionLine.Substring(argumentStartPosition + 1).Trim();
		}


		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void OnRun(BatchEvaluator batchEvaluator)
		{
			try
			{
				// The argument is an expression, so it can be computed at run time as well as
				// given as a literal.
				bool useAllResults = batchEvaluator.EvaluateBoolean(_expression);
				batchEvaluator.UseAllVariablesAsResults = useAllResults;

				batchEvaluator.Log(
					useAllResults
						? "Use all variables as results"
						: "Do not use any variables as results"
					);
			}
			catch (Exception e)
			{
				// A failing expression is logged and leaves UseAllVariablesAsResults unchanged.
				LogException(batchEvaluator, e);
			}
		}
	}
}
