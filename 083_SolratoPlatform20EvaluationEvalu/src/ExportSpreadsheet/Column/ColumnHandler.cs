/*
 * Sets custom widths on single worksheet columns, converting a character count into a width
 * through ColumnWidthCalculator. Each call finds or creates the worksheet's Columns element. It
 * then updates the Column entry whose Min matches the one-based index, or inserts a new one-column
 * entry before the first entry with a larger Min, so entries stay in ascending order.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Column
{
	using System.Linq;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Spreadsheet;

	class ColumnHandler
	{
		private readonly WorksheetPart _worksheetPart;

		public ColumnHandler(WorksheetPart worksheetPart)
		{
			_worksheetPart = worksheetPart;
		}

		public void SetColumnWidth(int columnIndex, int numberOfCharacters)
		{
			Columns columns = CreateColumns();

			double width = ColumnWidthCalculator.CalculateColumnWidth(numberOfCharacters);
			// Callers pass a zero-based index, but Column Min and Max are one-based, so column 0
			// becomes 1.
			uint index = (uint)(columnIndex + 1);
			Column existing = columns.Elements<Column>().FirstOrDefault(c => c.Min != null && c.Min.Value == index);
			if (existing != null)
			{
				existing.Width = width;
				existing.CustomWidth = true;
				return;
			}
			Column column = CreateColumn(columnIndex, width);
			// Keeps the Column entries sorted; setting the same column twice updates its entry.
			Column next = columns.Elements<Column>().FirstOrDefault(c => c.Min != null && c.Min.Value > index);
			if (next != null)
				columns.InsertBefore(column, next);
			else
				columns.AppendChild(column);
		}

		/// <summary>
		/// A new Columns element goes before SheetData because the SpreadsheetML schema requires
		/// cols to precede sheetData.
		/// </summary>
		private Columns CreateColumns()
		{
			Columns columns = _worksheetPart.Worksheet.ChildElements.First<Columns>();
			if (columns != null)
				return columns;

			columns = new Columns();
			SheetData sheetData = _worksheetPart.Worksheet.ChildElements.First<SheetData>();
			_worksheetPart.Worksheet.InsertBefore(columns, sheetData);
			return columns;
		}

		private static Column CreateColumn(int columnIndex, double width)
		{
			return new Column
			{
				Min = (uint)(columnIndex + 1),
				Max = (uint)(columnIndex + 1),
				Width = width,
				CustomWidth = true
			};
		}
	}
}
