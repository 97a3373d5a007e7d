/*
 * Holds a row count and a column width in pixels as one immutable pair.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
	public class SpreadsheetImageCounts
	{
		public int RowCount { get; }

		public int ColumnPixels { get; }

		public SpreadsheetImageCounts(int rowCount, int columnPixels)
		{
			RowCount = rowCount;
			ColumnPixels = columnPixels;
		}
	}
}
