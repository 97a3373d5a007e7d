/*
 * Parses a variable format specification and applies it when a value becomes report text. A
 * specification starts with single-letter flags for font (F fixed, N or V variable, B best) and
 * string conversion (C convert, L leave), then a .NET numeric format string, then optional
 * space-separated words such as FIXED or CONVERT. Format uses the parsed settings to render a
 * token and to tell the caller whether a fixed font fits; GetSaveString writes them back as
 * letters.
 */
using System;
using System.Globalization;
using System.Text;

using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	class VariableFormat
	{
		VariableFormatFontType _fontType = VariableFormatFontType.Best;

		public VariableFormatFontType FontType => _fontType;

		VariableConversionType _variableConversion;

		public bool ConvertStringsToNumbersWhenPossible => _variableConversion == VariableConversionType.Convert;

		readonly string _formatString;
		public string FormatString => _formatString;

		public VariableFormat(string formatString)
		{
			// Tabs count as spaces so later words can be separated by either.
			formatString = formatString.Replace('\t', ' ').Trim();

			bool hacked = false;

			// Example: "FC 0.00 variable" sets Fixed and Convert, stops at the space, takes "0.00"
			// as the number format and then switches the font to Variable. Matching letters are
			// always consumed as flags, so "N2" means Variable font with format "2", while "B N2"
			// keeps "N2" because the space ends the flags.
			while (formatString.Length > 0)
			{
				switch (formatString[0])
				{
					case 'F':
					case 'f':
						_fontType = VariableFormatFontType.Fixed;
						break;

					case 'N':
					case 'V':
					case 'n':
					case 'v':
						_fontType = VariableFormatFontType.Variable;
						break;

					case 'B':
					case 'b':
						_fontType = VariableFormatFontType.Best;
						break;

					case 'C':
					case 'c':
						_variableConversion = VariableConversionType.Convert;
						break;

					case 'L':
					case 'l':
						_variableConversion = VariableConversionType.Leave;
						break;

					default: // we reached the .net format string
						hacked = true;
						break;
				}

				if (hacked)
				{
					break;
				}

				formatString = formatString.Substring(1);
			}

			formatString = formatString.Trim();
			// Repeated spaces leave empty pieces, which ParseLongFormatInformation ignores.
			string[] numberFormatComponents = formatString.Split(' ');
			// An empty number format falls back to "G".
			_formatString = (numberFormatComponents[0].Length > 0) ? numberFormatComponents[0] : "G";
			for (int i = 1; i <= numberFormatComponents.GetUpperBound(0); i++)
			{
				String formatArgument = numberFormatComponents[i];
				ParseLongFormatInformation(formatArgument);
			}
		}

		/// <summary>
		/// Case-insensitive; font words match by prefix, so "FIXEDWIDTH" selects Fixed, while
		/// conversion words must match exactly and any other non-empty word throws SyntaxException.
		/// </summary>
		void ParseLongFormatInformation(String item)
		{
			item = item.ToUpper(CultureInfo.InvariantCulture);
			if (item.StartsWith("FIXED", StringComparison.Ordinal))
				_fontType = VariableFormatFontType.Fixed;
			else if (item.StartsWith("VARIABLE", StringComparison.Ordinal) || item.StartsWith("NORMAL", StringComparison.Ordinal))
				_fontType = VariableFormatFontType.Variable;
			else if (item.StartsWith("BEST", StringComparison.Ordinal))
				_fontType = VariableFormatFontType.Best;
			else if (!String.IsNullOrEmpty(item))
				switch (item)
				{
					case "CONVERT":
					case "TRANSLATE":
						_variableConversion = VariableConversionType.Convert;
						break;
					case "LEAVE":
						_variableConversion = VariableConversionType.Leave;
						break;
					default:
						throw new SyntaxException("Invalid format flag: " + item);
				}
		}

		public string Format(Token token, NumberFormatInfo inputNumberFormatInfo, NumberFormatInfo outputNumberFormatInfo)
		{
			bool ignored = false;
			return Format(token, inputNumberFormatInfo, outputNumberFormatInfo, ref ignored);
		}

		public String Format(Token token, NumberFormatInfo inputNumberFormatInfo, NumberFormatInfo outputNumberFormatInfo, ref bool useFixedFont)
		{
			// With Convert, numeric-looking strings are formatted as numbers too; otherwise only
			// real numbers are.
			bool needsParsing = (_variableConversion == VariableConversionType.Convert) ? token.IsNumberOrCanBeConvertedToNumber(inputNumberFormatInfo) : token.IsNumber();

			if (needsParsing)
			{
				double rawValue;
				if (!token.TryGetNumber(out rawValue, inputNumberFormatInfo))
				{
					// If the number cannot be read after all, the raw text is returned and
					// useFixedFont keeps the caller's value.
					return token.GetString(inputNumberFormatInfo);
				}

				String result = rawValue.ToString(_formatString, outputNumberFormatInfo);
				// Results shorter than the format string are left-padded to its length: "#####"
				// formats 42 as "42", then three spaces go in front.
				int postSpaces = _formatString.Length - result.Length;
				if (postSpaces > 0)
				{
					String prefix = new String(' ', postSpaces);
					result = prefix + result;
				}
				// Numbers get a fixed font under both Fixed and Best; text gets it only under
				// Fixed.
				useFixedFont = _fontType != VariableFormatFontType.Variable;
				return result;
			}
			else
			{
				useFixedFont = _fontType == VariableFormatFontType.Fixed;
				return token.GetString(inputNumberFormatInfo);
			}
		}

		/// <summary>
		/// Only letter forms are written, which the constructor reads back to the same settings,
		/// e.g. "BL 0.00"; a conversion letter appears only for Leave or Convert.
		/// </summary>
		public string GetSaveString()
		{
			var sb = new StringBuilder();

			switch (_fontType)
			{
				case VariableFormatFontType.Best:
					sb.Append('B');
					break;

				case VariableFormatFontType.Fixed:
					sb.Append('F');
					break;

				case VariableFormatFontType.Variable:
					sb.Append('V');
					break;
			}

			switch (_variableConversion)
			{
				case VariableConversionType.Leave:
					sb.Append('L');
					break;

				case VariableConversionType.Convert:
					sb.Append('C');
					break;
			}

			sb.Append(' ');
			sb.Append(_formatString);
			return sb.ToString();
		}
	}
}
