/*
 * Replaces each prefix-plus-parenthesis placeholder in a template with its formatted value from an
 * evaluator, writing "#MISSING" for names it lacks and reporting each access, miss and
 * unterminated placeholder to the log.
 */
using System;
using System.Text;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	class VariableReplacer
	{
		private readonly String _prefix;

		public VariableReplacer(String prefix)
		{
			_prefix = prefix + "(";
		}

		public string Replace(string template, BatchEvaluator evaluationContext, ReportTemplateLog log)
		{
			var output = new StringBuilder();
			int previousVariableEnd = 0;
			while (true)
			{
				int variableStart = template.IndexOf(_prefix, previousVariableEnd, StringComparison.Ordinal);
				// Math.Max keeps the start index valid when no prefix was found; the result is
				// ignored then.
				int variableEnd = FindVariableEnd(template, Math.Max(0, variableStart + _prefix.Length));
			
				if (variableStart < 0 || variableEnd < 0)
				{
					// Text after the last complete placeholder, an unterminated one included, is
					// copied unchanged.
					output.Append(template.Substring(previousVariableEnd));
					if (variableStart >= 0)
						log.LogUnterminatedVariable(new LoggedVariableEvent(template.Substring(variableStart), variableStart, null));
					
					break;
				}

				// FindVariableEnd returns the index after the closing parenthesis, hence the -1:
				// in "a$(x(1))b" it returns 8 and the name is "x(1)".
				string name = template.Substring(variableStart + _prefix.Length, variableEnd - variableStart - _prefix.Length - 1);

				bool contains = evaluationContext.FormattedVariableValues.Contains(name);
				var variableEvent = new LoggedVariableEvent(name, variableStart, contains ? evaluationContext.FormattedVariableValues[name].Value : null);
				
				output.Append(template.Substring(previousVariableEnd, variableStart - previousVariableEnd));
				if (contains)
				{
					output.Append(evaluationContext.FormattedVariableValues[name].Value);
					log.LogVariableAccess(variableEvent);
				}
				else
				{
					output.Append("#MISSING");
					log.LogMissingVariable(variableEvent);
				}
				
				previousVariableEnd = variableEnd;
			}

			return output.ToString();
		}

		static int FindVariableEnd(string template, int replacementStart)
		{
			// Depth starts at 1 for the parenthesis in the prefix, so nested pairs inside the name
			// stay whole.
			int openParenthesis = 1;
			while (openParenthesis != 0)
			{
				if (replacementStart >= template.Length)
					return -1;

				char c = template[replacementStart];
				if (c == '(') openParenthesis++;
				if (c == ')') openParenthesis--;
				++replacementStart;
			}
			return replacementStart;
		}
	}
}
