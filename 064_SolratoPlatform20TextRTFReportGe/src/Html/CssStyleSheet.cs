/*
 * Holds two CSS texts, one imported and one taken from an HTML template's style block, and joins
 * them with a newline into FullStyleSheet. TemplateChanged refreshes the template part whenever
 * the owning template is replaced. GetCssClasses empties comments and rule bodies with
 * RemoveWithin, then collects class names from the remaining selectors, passing comma-separated
 * lists to AddMultipleClasses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Text.RTFReportGenerator.Html
{
	public class CssStyleSheet
	{
		public const string StyleStartTag = "<style>";
		public const string StyleEndTag = "</style>";

		public string ImportedStyleSheet { get; set; }
		public string TemplateStyleSheet { get; internal set; }
		public string FullStyleSheet => ImportedStyleSheet + Environment.NewLine + TemplateStyleSheet;

		public CssStyleSheet(string importedStyleSheet)
		{
			ImportedStyleSheet = importedStyleSheet;
			TemplateStyleSheet = "";
		}

		public CssStyleSheet()
			: this("")
		{ }

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The method performs much work.")]
		public ICollection<string> GetCssClasses()
		{
			// A set, so a class named in several selectors is returned once.
			var result = new HashSet<string>();
			// Comments are emptied first so a '{' inside one cannot open a rule; emptying rule
			// bodies then leaves only selectors, so a dot in a value such as 0.5em is never taken
			// as a class start.
			var style = RemoveWithin(RemoveWithin(FullStyleSheet, "/*", "*/"), "{", "}");

			int postClassNameSeparator = 0;
			while (true)
			{
				int classNameStart = style.IndexOf('.', postClassNameSeparator);
				if (classNameStart < 0)
					break;

				int bracketIndex = style.IndexOf('{', classNameStart);
				if (bracketIndex < 0)
					break;

				// Example: ".a, .b {}" gives "a, .b", which holds a comma and goes to
				// AddMultipleClasses; "div.x {}" gives "x".
				var className = style.Substring(classNameStart + 1, bracketIndex - classNameStart - 1).Trim();
				if (className.IndexOfAny(new[] { ' ', ','}) < 0)
					result.Add(className);
				else
					AddMultipleClasses(result, "." + className);
				// Resuming at the '{' skips the selector just read, and the emptied body holds no
				// dot.
				postClassNameSeparator = bracketIndex;
			}

			return result;
		}

		internal void TemplateChanged(string template)
		{
			TemplateStyleSheet = ExtractStyleSheetString(template);
		}

		public static void AddMultipleClasses(ICollection<string> dest, string multiclass)
		{
			var splitted = multiclass.Split(new[] { ',' });

			foreach (var trimmed in splitted)
			{
				if (String.IsNullOrWhiteSpace(trimmed))
					continue;

				// A piece counts only if, once trimmed, it starts with a dot and has no inner
				// whitespace, so ".a" yields "a" while ".a .b" and "p" are dropped.
				if (trimmed.Trim().StartsWith(".", StringComparison.OrdinalIgnoreCase) && !trimmed.Trim().Any(Char.IsWhiteSpace))
					dest.Add(trimmed.Trim().Substring(1));
			}
		}

		/// <summary>
		/// Empties each start...end span but keeps the delimiters: "x{a}y{b}" with "{" and "}"
		/// becomes "x{}y{}".
		/// </summary>
		public static string RemoveWithin(string s, string start, string end)
		{
			int pending = 0;

			while (true)
			{
				var startIndex = s.IndexOf(start, pending, StringComparison.Ordinal);
				if (startIndex < 0)
					break;

				var endIndex = s.IndexOf(end, startIndex, StringComparison.Ordinal);
				if (endIndex < 0)
					break;

				// After the cut the current span is empty, so searching from one past its start
				// finds the next span.
				pending = startIndex + 1;
				s = s.Remove(startIndex + start.Length, endIndex - startIndex - start.Length);
			}

			return s;
		}

		/// <summary>
		/// Extracts the style sheet from an html template.
		/// </summary>
		public static string ExtractStyleSheetString(string template)
		{
			var startPos = template.IndexOf(StyleStartTag, StringComparison.Ordinal);
			var endPos = template.IndexOf(StyleEndTag, StringComparison.Ordinal);

			// Empty when either tag is missing; only the first <style> and the first </style> are
			// used.
			if (endPos < 0 || startPos < 0)
				return String.Empty;

			startPos += StyleStartTag.Length;

			return template.Substring(startPos, endPos - startPos);
		}

		public static string RemoveStyleFromTemplate(string template)
		{
			var startPos = template.IndexOf(StyleStartTag, StringComparison.Ordinal);
			if (startPos < 0)
				return template;

			// The end tag is searched only after the start tag; the whole block, tags included, is
			// cut out.
			var endPos = template.IndexOf(StyleEndTag, startPos, StringComparison.Ordinal);

			if (endPos < 0)
				return template;

			return template.Remove(startPos, endPos + StyleEndTag.Length - startPos);
		}
	}
}
