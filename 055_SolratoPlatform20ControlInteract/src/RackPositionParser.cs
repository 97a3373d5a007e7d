/*
 * Parses a position name such as R2B10 into zero-based rack, column and row indexes. For a name
 * that does not match, it returns false with all three set to -1 and does not throw.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
	public static class RackPositionParser
	{
		private static readonly Regex PositionParserRegex =
			new Regex(@"\A[rR](?<rackPosition>[0-9]+)(?<column>[A-Z,a-z]+)(?<row>[0-9]+).*\z", RegexOptions.Compiled | RegexOptions.Singleline);

		// see https://learn.microsoft.com/en-us/dotnet/standard/base-types/regular-expression-language-quick-reference#singleline?view=netframework-4.8

		// numbering starts at 0 --> numbering conversion is needed 
		public static bool TryParseRackPosition(string positionName, out int rackPosition, out int column, out int row)
		{
			Match match = PositionParserRegex.Match(positionName);

			if (!match.Success)
			{
				rackPosition = -1;
				column = -1;
				row = -1;
				return false;
			}

			// Each number is shifted to zero-based, so R2B10 gives rack 1, column 'B'-'A' = 1 and
			// row 9. Only the first letter counts, and a digit run too long for Int32 still throws
			// OverflowException.
			rackPosition = Int32.Parse(match.Groups["rackPosition"].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo) - 1;
			column = Char.ToUpper(match.Groups["column"].Value[0]) - 'A';
			row = Int32.Parse(match.Groups["row"].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo) - 1;

			return true;
		}
	}
}
