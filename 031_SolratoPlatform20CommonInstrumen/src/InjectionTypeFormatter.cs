/*
 * Turns injection type names into display text. A few enum values get fixed labels, names starting
 * with IaE become an "Inject and elute - " phrase, and all others are split at inner capitals into
 * sentence case. The string overload first parses the text into the enum, ignoring case, and if
 * that fails it splits the raw text instead.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Instrument
{
	public class InjectionTypeFormatter
	{
		/// <summary>
		/// \B skips a capital at the start of a word, so "SingleCycle" becomes "Single Cycle".
		/// </summary>
		private static readonly Regex FindCaptialLetters = new Regex(@"(\B[A-Z])",
											  RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

		private static string FirstLetterToUppercase(string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;

			// Everything is lowercased before the first character is raised again, so "Single
			// Cycle" ends as "Single cycle".
			char[] chars = text.ToLower(CultureInfo.CurrentCulture).ToCharArray();
			chars[0] = char.ToUpper(chars[0], CultureInfo.CurrentCulture);
			return new string(chars);
		}

		public static string PascalCaseToRegularText(string pascalCaseText)
		{
			return FirstLetterToUppercase(FindCaptialLetters.Replace(pascalCaseText, " $1").Trim());
		}

		public static string Format(InjectionType injectType)
		{
			if (injectType == InjectionType.Aba)
				return "A-B-A";

			if (injectType == InjectionType.SolventCorrectionClassic || injectType == InjectionType.SolventCorrectionStepwise)
				return "Solvent correction";

			if (injectType.ToString().StartsWith("IaE", StringComparison.OrdinalIgnoreCase))
			{
				// Substring(3) drops the three-letter prefix.
				return "Inject and elute - " + injectType.ToString().Substring(3).ToLower(CultureInfo.CurrentCulture);
			}

			return PascalCaseToRegularText(injectType.ToString());
		}

		public static string Format(string injectType)
		{
			InjectionType res;
			if (Enum.TryParse<InjectionType>(injectType, true, out res))
				return Format(res);
			return PascalCaseToRegularText(injectType);
		}
	}
}
