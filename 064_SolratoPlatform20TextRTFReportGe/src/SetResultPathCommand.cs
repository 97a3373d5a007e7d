using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrato.Platform20.Common.Expressions;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Sets the path in the result file.
	/// </summary>
	internal class SetResultPathCommand : CommandBase
	{
		#region fields

		private readonly string _resultPath;
		private readonly bool _setRootCommand;
		private readonly bool _mayBeExpression = true;

		#endregion fields

		/// <summary>
		/// Constructs the SetResultPath.
		/// </summary>
		/// <param name="setRootCommand">If <see langword="true"/>, the path will set the
		/// result root instead of the current path.</param>
		/// <param name="commandDefinitionLine">Command line to extract the path from.</param>
		/// <param name="lineNumber">Current line number in the command set.</param>
		public SetResultPathCommand(bool setRootCommand, string commandDefinitionLine, int lineNumber)
			: base(commandDefinitionLine, lineNumber)
		{
			// Trimming first keeps a leading space from being taken as the separator before the
			// argument.
			commandDefinitionLine = commandDefinitionLine.Trim();

			_setRootCommand = setRootCommand;

			// Extract the argument of the command.
			// It is assumed that the first character is a non-space character, hence the Trim above.
			int argumentPosition = commandDefinitionLine.IndexOf(' ');
			// With no space IndexOf returns -1, so the whole line becomes the argument.
			_resultPath = commandDefinitionLine.Substring(argumentPosition + 1).Trim();
			// A path in double quotes is literal and is not evaluated as an expression.
			if (_resultPath.StartsWith(
				'\"'.ToString(CultureInfo.InvariantCulture),
				StringComparison.Ordinal))
			{
				if (_resultPath.EndsWith(
					'\"'.ToString(CultureInfo.InvariantCulture),
					StringComparison.Ordinal))
				{
					// Strips the surrounding quotes, e.g. "\"a\\b\"" becomes "a\\b".
					_resultPath = _resultPath.Substring(1, _resultPath.Length - 2);
					_mayBeExpression = false;
				}
			}
			else
				_mayBeExpression = true;

			// Forward slashes are accepted and stored as backslashes, so later checks only look
			// for '\'.
			_resultPath = _resultPath.Replace('/', '\\');

			// These characters would produce invalid XML element names in the result tree.
			if (_resultPath.IndexOfAny(
				new[] { '"', '>', '<', '\'', '&' }) >= 0)
			{
				_errorDescription =
					"Result path argument contains one of the following " +
					"invalid xml characters: <>'&\"";
			}
			if (_resultPath.Length == 0)
				_errorDescription = "Missing result path argument";
			// A path with separators is never evaluated as an expression; the root name must be a
			// single element.
			if (_resultPath.IndexOf(@"\", StringComparison.Ordinal) >= 0)
			{
				if (setRootCommand)
				{
					_errorDescription =
						@"The root result path may not contain slashes '\'";
				}
				else
					_mayBeExpression = false;
			}

			// A double separator would leave an empty element name between the slashes.
			if (_resultPath.IndexOf(@"\\", StringComparison.Ordinal) >= 0)
			{
				_errorDescription =
					@"Result path argument contains double slashes '\\'";
			}
		}


		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void OnRun(BatchEvaluator batchEvaluator)
		{
			if (_setRootCommand)
			{
				batchEvaluator.Results.Rename(_resultPath);
				batchEvaluator.Log("Result Root Name: " + _resultPath);
			}
			else
			{
				// May the resultPath be an expression?
				string resultPath;
				if (_mayBeExpression)
				{
					try
					{
						// Evaluation failure or a non-string result falls back to the literal path
						// text.
						Token token = batchEvaluator.Evaluate(_resultPath);
						resultPath = token.IsString() ? token.GetString(null) : _resultPath;
					}
					catch (Exception)
					{
						// Result is not an expression
						resultPath = _resultPath;
					}
				}
				else
					resultPath = _resultPath;
				
				// Set the result and log the current item.
				ResultItem currentResultItem =
					batchEvaluator.SetCurrentResultItem(resultPath);
				batchEvaluator.Log("Current Result Path: " + currentResultItem.Path);
			}
		}
	}
}
