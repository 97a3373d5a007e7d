/*
 * Splits delimited text into rows of fields, and picks the delimiter itself when none is given.
 * DetectDelimiter scans the text once and counts semicolons, tabs and commas outside quoted
 * fields, one ImportRowDelimiterCounter per row. DetermineDelimiter then turns each delimiter's
 * per-row counts into a DelimiterRowData and returns the one that compares highest. The Visual
 * Basic TextFieldParser then splits the fields using that delimiter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;

namespace Solrato.Platform20.Common.DataImport
{
	public static class CsvParser
	{
		internal const char SemicolonDelimiter = ';';
		internal const char TabDelimiter = '\t';
		internal const char CommasDelimiter = ',';

		private static readonly char[] DelimiterCandidates = { SemicolonDelimiter, TabDelimiter, CommasDelimiter };

		public static IEnumerable<string[]> Parse(string data)
		{
			return Parse(data, DetectDelimiter(data));
		}

		public static IEnumerable<string[]> Parse(string data, string delimiter)
		{
			var rows = new List<string[]>();

			try
			{
				using (var textFieldParser = new TextFieldParser(new StringReader(data)))
				{
					textFieldParser.SetDelimiters(delimiter);

					textFieldParser.HasFieldsEnclosedInQuotes = true;

					while (!textFieldParser.EndOfData)
					{
						rows.Add(textFieldParser.ReadFields());
					}
				}
			}
			catch (MalformedLineException)
			{
				// A malformed line throws away the rows read so far, so callers get the same empty
				// result as for empty input.
				return new List<string[]>();
			}

			return rows;
		}

		internal static string DetectDelimiter(string data)
		{
			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}

			var reader = new StringReader(data);
			// nbOfRows counts non-empty lines split on Environment.NewLine, but the loop counts
			// rows by '\n'. The scan therefore stops after that many newlines or at the end of the
			// text, whichever comes first.
			var nbOfRows = data.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Count();
			var currentRow = 0;
			bool quotes = false;
			bool firstChar = true;
			List<ImportRowDelimiterCounter> rowSeparators = new List<ImportRowDelimiterCounter>();
			ImportRowDelimiterCounter currentCount = new ImportRowDelimiterCounter();
			rowSeparators.Add(currentCount);
			while (currentRow < nbOfRows)
			{
				int ch = reader.Read();
				if (ch == -1)
				{
					currentRow = nbOfRows;
					break;
				}
				if (ch == '\n' && !quotes)
				{
					currentCount = new ImportRowDelimiterCounter();
					rowSeparators.Add(currentCount);
					currentRow++;
					firstChar = true;
					continue;
				}
				if (ch == '\"')
				{
					// " signs within quotes (are allowed and) must be escaped by another ", which finishes the current quote
					if (quotes)
					{
						if (reader.Peek() == '\"')
						{
							reader.Read();
						}
						else
						{
							quotes = false;
						}
					}
					else
					{
						// A quote opens a quoted field only as the first character of a field; a
						// quote anywhere else outside quotes is ignored.
						if (firstChar)
						{
							quotes = true;
						}
					}
				}
				else
				{
					if (!quotes)
					{
						if (Array.IndexOf(DelimiterCandidates, (char)ch) != -1)
						{
							currentCount.AddOneDelimiter((char)ch);
							// After a delimiter the next character starts a new field, so that
							// character may open a quote.
							firstChar = true;
							continue;
						}
					}
				}

				if (firstChar)
				{
					firstChar = false;
				}
			}

			return DetermineDelimiter(rowSeparators);
		}

		internal static string DetermineDelimiter(List<ImportRowDelimiterCounter> rowSeparators)
		{
			DelimiterRowData commaDl = new DelimiterRowData(rowSeparators.Select(r => r.NumberOfCommas).ToList(), CommasDelimiter),
				tabDl = new DelimiterRowData(rowSeparators.Select(r => r.NumberOfTabs).ToList(), TabDelimiter),
				semiDl = new DelimiterRowData(rowSeparators.Select(r => r.NumberOfSemicolons).ToList(), SemicolonDelimiter);

			// Because each test uses >=, ties go to tab over semicolon and comma, and to semicolon
			// over comma.
			if (tabDl >= semiDl)
			{
				return tabDl >= commaDl ? tabDl.Delimiter.ToString() : commaDl.Delimiter.ToString();
			}

			return semiDl >= commaDl ? semiDl.Delimiter.ToString() : commaDl.Delimiter.ToString();
		}
	}
}
