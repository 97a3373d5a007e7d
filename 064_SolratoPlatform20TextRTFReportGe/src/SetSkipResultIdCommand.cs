/*
 * At construction, takes everything after the first space as the argument text. When the command
 * runs, it splits that text on spaces, registers each non-empty id with the batch evaluator, and
 * logs how the id's asterisk is interpreted.
 */
using System;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Adds result ids that are to be skipped.
	/// </summary>
	internal class SetSkipResultIdCommand : CommandBase
	{
		#region fields
		private readonly string _argumentString;
		#endregion fields

		public SetSkipResultIdCommand(string commandDefinitionLine, int lineNumber)
			: base(commandDefinitionLine, lineNumber)
		{
			// Extract the argument of the command.
			int argumentPosition = commandDefinitionLine.IndexOf(' ');
			// A space at index 0 counts as no argument, just like no space at all.
			if (argumentPosition > 0)
				_argumentString = commandDefinitionLine.Substring(argumentPosition + 1).Trim();
			else
				_errorDescription = "Missing argument";
		}


		public override void OnRun(BatchEvaluator batchEvaluator)
		{
			string[] list = _argumentString.Split(' ');

			foreach (string id in list)
			{
				if (id.Length > 0)
				{
					batchEvaluator.AddSkipResultId(id);
					// The leading-asterisk test comes first, so "*x*" is logged as ending with
					// "x*".
					if (id.StartsWith("*", StringComparison.Ordinal))
						batchEvaluator.Log("Skip variable names ending with: " + id.Substring(1));
					else if (id.EndsWith("*", StringComparison.Ordinal))
						batchEvaluator.Log("Skip variable names starting with: " + id.Substring(0, id.Length - 1));
					else
						batchEvaluator.Log("Skip variable names containing the following text anywhere in the name: " + id);
				}
			}
		}
	}
}
