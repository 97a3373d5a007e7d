/*
 * Converts between the zero-based row indexes that callers use and the one-based RowIndex stored
 * on Row elements. It finds or creates a row while keeping SheetData rows in ascending order.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DocumentFormat.OpenXml;

	static class RowHelpers
	{
		public static DocumentFormat.OpenXml.Spreadsheet.Row CreateOneBasedIndexRow(int rowIndex)
		{
			// A negative index throws here instead of wrapping around when cast to UInt32.
			if (rowIndex < 0)
				throw new ArgumentException("Index is negative.", nameof(rowIndex));

			return new DocumentFormat.OpenXml.Spreadsheet.Row
			{
				RowIndex = (UInt32)(1 + rowIndex)
			};
		}

		public static DocumentFormat.OpenXml.Spreadsheet.Row FindOneBasedIndexRow(IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Row> rows, int rowIndex)
		{
			return rows
				.FirstOrDefault(r => (r.RowIndex - 1U) == rowIndex);
		}

		public static DocumentFormat.OpenXml.Spreadsheet.Row FindOneBasedIndexRowAfter(IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Row> rows, int rowIndex)
		{
			return rows
				.FirstOrDefault(r => (r.RowIndex - 1U) > rowIndex);
		}

		public static DocumentFormat.OpenXml.Spreadsheet.Row FindOrCreateRow(OpenXmlElement sheetData, int rowIndex)
		{
			List<DocumentFormat.OpenXml.Spreadsheet.Row> rows = sheetData.Elements<DocumentFormat.OpenXml.Spreadsheet.Row>().ToList();
			DocumentFormat.OpenXml.Spreadsheet.Row row = FindOneBasedIndexRow(rows, rowIndex);
			if (row != null)
				return row;

			row = CreateOneBasedIndexRow(rowIndex);

			OpenXmlElement insertBeforeRow = FindOneBasedIndexRowAfter(rows, rowIndex);
			// With rows 1, 2 and 5 and index 3, the new row 4 goes before row 5. If no later row
			// exists, the reference is null and the row is appended.
			sheetData.InsertBefore(row, insertBeforeRow);

			return row;
		}
	}
}
