/*
 * Implements the string, date and result-file functions that report expressions can call. Each
 * function takes the calling evaluator and its argument tokens and returns a new token. Arguments
 * are converted with the TryGet methods using the caller's NumberFormat. When a conversion fails
 * or a value is out of range, the offending argument token is marked and its error token is
 * returned instead of throwing. Mid, InStr and InStrR take 1-based positions, and InStr and InStrR
 * return 1-based indexes. SaveVar and SaveResultFile cast the caller to BatchEvaluator to write
 * into its result, and the dialog folder in a static field is shared by all SaveResultFile calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Custom functions available to report expressions.
	/// </summary>
	internal class CustomFunctions
	{
		#region methods
		/// <summary>
		/// Gets a sub string
		/// </summary>
		public static Token Mid(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			string text;
			// A failed conversion returns the first argument's own error token, so the error keeps
			// that argument's location.
			if (!parameterArray[0].TryGetString(out text, caller.NumberFormat))
				return parameterArray[0].GetErrorToken();

			int start;
			if (!parameterArray[1].TryGetInteger(out start, caller.NumberFormat))
				return parameterArray[1].GetErrorToken();

			// Both range checks below mark the start argument, so the error points at it rather
			// than at the text.
			Token token = parameterArray[1];
			// An empty text fails here for every start of 1 or more and fails the next check for
			// anything lower, so Mid on an empty string always yields an error.
			if (start > text.Length)
			{
				token.MarkError(
					ExpressionEvaluatorExceptionType.InvalidParameterValue,
					FormattableString.Invariant($"Mid position ({start}) > text length ({text.Length})")
					);
				return token.GetErrorToken();
			}
			if (start <= 0)
			{
				token.MarkError(
					ExpressionEvaluatorExceptionType.InvalidParameterValue,
					FormattableString.Invariant($"Mid position ({start}) <= 0")
					);
				return token.GetErrorToken();
			}

			// Two arguments take the rest of the text from start; three add a length.
			switch (parameterArray.Count)
			{
				case 2:
					// StartPos only
					// We have to subtract 1 from the start position since this function is 1-based
					return new Token(text.Substring(start - 1));
				case 3:
					// StartPos and length
					token = parameterArray[2];

					// ReSharper disable once InlineOutVariableDeclaration
					int length;
					if (!token.TryGetInteger(out length, caller.NumberFormat))
						return token.GetErrorToken();

					if (length < 0)
					{
						token.MarkError(
							ExpressionEvaluatorExceptionType.InvalidParameterValue,
							FormattableString.Invariant($"Length ({length}) < 0")
							);
						return token.GetErrorToken();
					}
					// The last character taken is at 1-based position start + length - 1. For
					// example, with "abcde", start 2 and length 4 gives 5, which is allowed and
					// returns "bcde", while length 5 gives 6 and is rejected.
					if (length + start - 1 > text.Length)
					{
						token.MarkError(
							ExpressionEvaluatorExceptionType.InvalidParameterValue,
							FormattableString.Invariant($"Mid position ({start} + {length}) >= text length ({text.Length})")
							);
						return token.GetErrorToken();
					}
					// We have to subtract 1 from the start position since this function is 1-based
					return new Token(text.Substring(start - 1, length));
				default:
					return parameterArray.GetTooManyParametersToken(3);
			}
		}

		/// <summary>
		/// Left string function
		/// </summary>
		public static Token Left(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			string text;
			if (!parameterArray[0].TryGetString(out text, caller.NumberFormat))
				return parameterArray[0].GetErrorToken();

			int length;
			if (!parameterArray[1].TryGetInteger(out length, caller.NumberFormat))
				return parameterArray[1].GetErrorToken();

			// Length must lie in 0..text.Length; for example, Left("abc", 2) returns "ab", and
			// Left("abc", 0) returns an empty string.
			if (length > text.Length)
			{
				parameterArray[1].MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"length ({length}) > text length ({text.Length})")
						);
				return parameterArray[1].GetErrorToken();
			}
			if (length < 0)
			{
				parameterArray[1].MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"length ({length}) < 0")
						);
				return parameterArray[1].GetErrorToken();
			}

			return new Token(text.Substring(0, length));
		}

		/// <summary>
		/// Right string function
		/// </summary>
		public static Token Right(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			string text;
			if (!parameterArray[0].TryGetString(out text, caller.NumberFormat))
				return parameterArray[0].GetErrorToken();

			int length;
			if (!parameterArray[1].TryGetInteger(out length, caller.NumberFormat))
				return parameterArray[1].GetErrorToken();

			if (length > text.Length)
			{
				parameterArray[1].MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"length ({length}) > text length ({text.Length})")
						);
				return parameterArray[1].GetErrorToken();
			}
			if (length < 0)
			{
				parameterArray[1].MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"length ({length}) < 0")
						);
				return parameterArray[1].GetErrorToken();
			}

			// The substring starts at text.Length - length; for example, Right("abcde", 2) starts
			// at index 3 and returns "de".
			return new Token(text.Substring(text.Length - length));
		}

		/// <summary>
		/// Gets the length of the string in the parameter.
		/// </summary>
		public static Token StringLength(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			string text;
			if (!parameterArray[0].TryGetString(out text, caller.NumberFormat))
				return parameterArray[0].GetErrorToken();

			return new Token(text.Length);
		}

		/// <summary>
		/// This is the starting folder for the "?" save dialog, initially the Personal folder.
		/// After each dialog it is replaced with the process's current directory, whether the
		/// dialog was confirmed or cancelled.
		/// </summary>
		static string _defaultPathSt = Environment.GetFolderPath(
			Environment.SpecialFolder.Personal);

		/// <summary>
		/// These case functions only forward to the shared Functions implementations, so the report
		/// expressions expose the same behaviour under these names.
		/// </summary>
		public static Token LCase(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return Functions.LCase(caller, parameterArray);
		}
		public static Token UCase(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return Functions.UCase(caller, parameterArray);
		}
		public static Token PCase(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return Functions.PCase(caller, parameterArray);
		}

		public static Token InStr(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			// The argument count is checked before any argument is read, so a fifth argument is
			// reported even if the others are invalid.
			if (parameterArray.Count > 4)
				return parameterArray.GetTooManyParametersToken(4);

			int startIndex = 0;
			string text, search;
			bool success = parameterArray[0].TryGetString(out text, caller.NumberFormat);
			// The non-short-circuit &= makes both conversions run, and GetFirstErrorToken then
			// picks whichever failed first.
			success &= parameterArray[1].TryGetString(out search, caller.NumberFormat);
			if (!success)
				return Token.GetFirstErrorToken(parameterArray[0], parameterArray[1]);

			Token token;
			if (parameterArray.Count >= 3)
			{
				if (!parameterArray[2].TryGetInteger(out startIndex, caller.NumberFormat))
					return parameterArray[2].GetErrorToken();
				token = parameterArray[2];
				if (startIndex <= 0)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"startIndex ({startIndex}) <= 0")
						);
					return token.GetErrorToken();
				}
				if (startIndex > text.Length)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"startIndex ({startIndex}) > text length ({text.Length})")
						);
					return token.GetErrorToken();
				}
				// This converts the validated 1-based start to the 0-based index that IndexOf
				// expects.
				--startIndex;
			}

			int count;
			if (parameterArray.Count == 4)
			{
				if (!parameterArray[3].TryGetInteger(out count, caller.NumberFormat))
					return parameterArray[3].GetErrorToken();

				token = parameterArray[3];
				if (count < 0)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"count ({count}) < 0")
						);
					return token.GetErrorToken();
				}
				// The search window may not run past the end of the text. For example, with
				// "hello" and start 2 (index 1), count can be at most 4.
				if (count > text.Length - startIndex)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"count ({count}) > text length - startIndex + 1 ({text.Length - startIndex + 1})")
						);
					return token.GetErrorToken();
				}
			}
			else
				count = text.Length - startIndex;

			// The comparison is ordinal, so case and culture are not ignored. A match is shifted
			// to 1-based, while a miss stays -1; for example, InStr("hello", "l") finds index 2
			// and returns 3.
			int index = text.IndexOf(search, startIndex, count, StringComparison.Ordinal);
			if (index != -1)
				index++;
			return new Token(index);
		}

		public static Token InStrR(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray.Count > 4)
				return parameterArray.GetTooManyParametersToken(4);

			string text, search;
			bool success = parameterArray[0].TryGetString(out text, caller.NumberFormat);
			success &= parameterArray[1].TryGetString(out search, caller.NumberFormat);
			if (!success)
				return Token.GetFirstErrorToken(parameterArray[0], parameterArray[1]);

			int count;
			// Without a start argument, the backward search begins at the last character.
			int startIndex = text.Length - 1;
			if (parameterArray.Count >= 3)
			{
				if (!parameterArray[2].TryGetInteger(out startIndex, caller.NumberFormat))
					return parameterArray[2].GetErrorToken();

				Token token = parameterArray[2];
				if (startIndex <= 0)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"startIndex ({startIndex}) <= 0")
						);
					return token.GetErrorToken();
				}
				if (startIndex > text.Length)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"startIndex ({startIndex}) > text length ({text.Length})")
						);
					return token.GetErrorToken();
				}
				--startIndex;
			}
			if (parameterArray.Count == 4)
			{
				if (!parameterArray[3].TryGetInteger(out count, caller.NumberFormat))
					return parameterArray[3].GetErrorToken();

				Token token = parameterArray[3];
				if (count < 0)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"count ({count}) < 0")
						);
					return token.GetErrorToken();
				}
				// A backward search from startIndex covers count characters ending there, so count
				// can be at most startIndex + 1. For example, with "hello" and start 4 (index 3),
				// count is at most 4, which covers indexes 0 to 3.
				if (count > startIndex + 1)
				{
					token.MarkError(
						ExpressionEvaluatorExceptionType.InvalidParameterValue,
						FormattableString.Invariant($"count ({count}) > startIndex ({startIndex + 1})")
						);
					return token.GetErrorToken();
				}
			}
			else
				count = startIndex + 1;

			// The whole match must lie inside the window. For example, InStrR("abcabc", "bc")
			// searches from index 5 with count 6, finds index 4 and returns 5.
			int index = text.LastIndexOf(search, startIndex, count, StringComparison.Ordinal);
			if (index != -1)
				index++;
			return new Token(index);
		}

		public static Token Trim(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return Functions.Trim(caller, parameterArray);
		}
		public static Token LTrim(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return Functions.LTrim(caller, parameterArray);
		}
		public static Token RTrim(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return Functions.RTrim(caller, parameterArray);
		}

		/// <summary>
		/// Converts a double to a specified <seealso cref="DateTime"/> format.
		/// </summary>
		/// <param name="caller">The evaluator of the expression.</param>
		/// <param name="parameterArray">The date as a double and the format as a string.</param>
		/// <returns>The result as a string.</returns>
		public static Token FormatDateTime(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			double tempDouble;
			string format;
			// The first argument is read as an OLE Automation date number, in which the fraction
			// is the time of day; for example, .5 means noon.
			bool success = parameterArray[0].TryGetNumber(out tempDouble, caller.NumberFormat);
			success &= parameterArray[1].TryGetString(out format, caller.NumberFormat);
			if (!success)
				return Token.GetFirstErrorToken(parameterArray[0], parameterArray[1]);

			CultureInfo cultureInfo = CultureInfo.CurrentCulture;
			// The argument count is checked only after the first two arguments convert, so a
			// conversion error takes precedence over too many arguments.
			if (parameterArray.Count > 3)
				return parameterArray.GetTooManyParametersToken(3);

			if (parameterArray.Count == 3)
			{
				bool useCurrentCulture;
				if (!parameterArray[2].TryGetBoolean(out useCurrentCulture))
					return parameterArray[2].GetErrorToken();

				// A true third argument keeps the current culture, and false formats with the
				// invariant culture, so month names and separators do not depend on the machine.
				if (!useCurrentCulture)
					cultureInfo = CultureInfo.InvariantCulture;
			}

			// FromOADate throws for numbers outside its supported range, so such values escape as
			// exceptions rather than error tokens.
			DateTime dateTime = DateTime.FromOADate(tempDouble);
			return new Token(dateTime.ToString(format, cultureInfo));
		}

		/// <summary>
		/// Saves a variable to a result.
		/// </summary>
		public static Token SaveVar(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			string resultName;
			Token varToSave = parameterArray[1];

			if (!parameterArray[0].TryGetString(out resultName, caller.NumberFormat))
				return parameterArray[0].GetErrorToken();

			// The cast succeeds only when the function is evaluated by a BatchEvaluator; any other
			// evaluator makes it throw.
			BatchEvaluator eval = (BatchEvaluator)caller;
			// The result name is given a leading backslash before being passed to the result item
			// setter.
			eval.SetCurrentResultItemValue(@"\" + resultName, varToSave, true);
			eval.Log("SaveVar/Result: " + resultName + " = " + varToSave.GetString(eval.NumberFormat));
			// Returning the saved token lets SaveVar be nested in a larger expression without
			// changing its value.
			return varToSave;
		}

		/// <summary>
		/// Saves the result file.
		/// Without parameters the file is saved in the work directory, named after the report definition.
		/// With the parameter "?" a dialog asks for the file name; otherwise the parameter is the file name.
		/// </summary>
		/// <param name="caller"></param>
		/// <param name="parameterArray">File name</param>
		/// <returns>The result as string</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "reblr")]
		public static Token SaveResultFile(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			BatchEvaluator eval = (BatchEvaluator)caller;

			string file;
			// No argument derives the name from the work directory and the report definition name.
			// For example, "monthly.def" becomes WorkDirectory\monthly.reblr, and "untitled.reblr"
			// is used when there is no definition name.
			if (parameterArray.Count == 0)
			{
				file = BatchEvaluator.WorkDirectory;
				file = Path.Combine(
					file,
					!string.IsNullOrEmpty(eval.ReportDefinitionFileName)
						? Path.GetFileNameWithoutExtension(eval.ReportDefinitionFileName)
						: "untitled");
				file += ".reblr";
			}
			else if (parameterArray.Count == 1)
			{
				file = parameterArray[0].GetString(caller.NumberFormat);
				// Surrounding spaces are ignored, so " ? " also opens the dialog.
				if (file.Trim() == "?")
				{
					SaveFileDialog saveFileDialog = new SaveFileDialog
						{
							Filter = @"Report editor result file (*.reblr)|*.reblr",
							InitialDirectory = _defaultPathSt,
							OverwritePrompt = true,
							RestoreDirectory = false,
							Title = @"Save Report Editor Result File",
							DefaultExt = ".reblr"
						};
					DialogResult result = saveFileDialog.ShowDialog();
					// A cancelled dialog saves nothing and returns an NA token instead of a file
					// name.
					if (result != DialogResult.OK)
					{
						_defaultPathSt = Environment.CurrentDirectory;
						// It is better to not set any name,
						// than setting an unwanted name.
						return Token.CreateNA("#NA");
					}

					_defaultPathSt = Environment.CurrentDirectory;

					file = saveFileDialog.FileName;
				}
				else
				{
					// A bare name with no slash or backslash is placed in the Personal folder, not
					// in the dialog folder. A name with any separator is used as given.
					if (file.IndexOfAny("\\/".ToCharArray()) == -1)
						file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
						                    file);
					// The extension check ignores case, so "Out.REBLR" is kept, while "out"
					// becomes "out.reblr".
					if (!file.ToLower(CultureInfo.InvariantCulture).EndsWith(".reblr", StringComparison.Ordinal))
						file += ".reblr";
				}
			}
			else
			{
				// Unlike the other functions, more than one argument throws instead of returning
				// an error token.
				throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.TooManyFunctionParameters);
			}

			// Save the file
			eval.ResultFile.SaveAs(file);
			eval.Log("Save result file as: " + file);

			// The full path that was saved is returned, so expressions can log or reuse it.
			return new Token(file);
		}

		public static Token IsNA(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			return new Token(parameterArray[0].IsNA());
		}
		#endregion methods
	}
}
