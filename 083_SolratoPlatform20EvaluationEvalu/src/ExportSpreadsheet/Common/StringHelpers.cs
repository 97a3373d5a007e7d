/*
 * Adds text to the shared string table only when it is not already cached, and turns a suggested
 * title into a worksheet name. Forbidden characters become spaces, the result is cut to 31
 * characters, and a taken name gets the first free " (n)" suffix.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	static class StringHelpers
	{
		public static int InsertSharedStringItem(SharedStringTablePartWithCache sharedStringTablePartWithCache, string text)
		{
			int index = sharedStringTablePartWithCache.GetIndex(text);
			if (index >= 0)
				return index;

			return sharedStringTablePartWithCache.AppendChildAndSave(text);
		}

		public static string CreateValidWorksheetName(ICollection<string> existingNames, string suggestedName)
		{
			string name = RemoveInvalidWorksheetNameCharacters(suggestedName);
			name = TrimLength(name, maxLength: 31);

			if (existingNames.Contains(name))
				return CreateNameWithNumber(existingNames, name, maxLength: 31);

			return name;
		}

		private static string RemoveInvalidWorksheetNameCharacters(string name)
		{
			return name
				.Replace("\\", " ")
				.Replace("/", " ")
				.Replace("*", " ")
				.Replace("[", " ")
				.Replace("]", " ")
				.Replace(":", " ")
				.Replace("?", " ");
		}

		private static string TrimLength(string name, int maxLength)
		{
			if (name.Length > maxLength)
				name = name.Substring(0, maxLength);
			return name;
		}

		private static string CreateNameWithNumber(ICollection<string> existingNames, string name, int maxLength)
		{
			int index = 1;
			while (true)
			{
				string suffix = String.Format(CultureInfo.InvariantCulture, " ({0})", index);
				// The base is shortened so that base plus suffix stays within 31 characters: a
				// taken 31-character name becomes its first 27 characters plus " (1)".
				string name1 = TrimLength(name, maxLength: maxLength - suffix.Length) + suffix;

				if (!existingNames.Contains(name1))
					return name1;

				index++;
			}
		}
	}
}
