/*
 * Converts a character count into a spreadsheet column width and into pixels, based on the widest
 * digit of bold 11-point Calibri as measured by TextRenderer. That digit width is measured once
 * and then cached in a static field that both conversions share.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Column
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	public static class ColumnWidthCalculator
	{
		static double _maximumDigitWidth = -1;

		public static double CalculateColumnWidth(Int32 numberOfCharacters)
		{
			if (_maximumDigitWidth < 0)
				_maximumDigitWidth = CalculateMaximumDigitWidth();

			// Example: with a 7-pixel digit width and 10 characters, (70 + 5) / 7 * 256 truncates
			// to 2742, giving 10.7109375, which the pixel conversion turns back into 75.
			return Math.Truncate((numberOfCharacters*_maximumDigitWidth + 5)/_maximumDigitWidth*256)/256;
		}

		public static double CalculateColumnWidthInPixels(Int32 numberOfCharacters)
		{
			return ConvertColumnWidthToPixels(CalculateColumnWidth(numberOfCharacters));
		}

		private static double ConvertColumnWidthToPixels(double columnWidth)
		{
			if (_maximumDigitWidth < 0)
				_maximumDigitWidth = CalculateMaximumDigitWidth();

			return Math.Truncate((256 * columnWidth + Math.Truncate(128 / _maximumDigitWidth)) / 256 * _maximumDigitWidth);
		}

		private static double CalculateMaximumDigitWidth()
		{
			int maximumDigitWidth = 0;
			using (var font = new Font("Calibri", 11f, FontStyle.Bold))
			{
				for (int i = 0; i < 10; i++)
				{
					string digit = i.ToString(CultureInfo.InvariantCulture);

					int width = MeasureDigitWidth(digit, font);
					if (width > maximumDigitWidth)
						maximumDigitWidth = width;
				}
			}
			return maximumDigitWidth;
		}

		private static int MeasureDigitWidth(string digit, Font font)
		{
			// Measuring two copies and subtracting one copy cancels the padding TextRenderer adds
			// around text, leaving one digit's advance.
			return TextRenderer.MeasureText(digit + digit, font).Width - TextRenderer.MeasureText(digit, font).Width;
		}
	}
}
