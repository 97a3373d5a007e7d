/*
 * Collects columns and rows of values to be written as one table. Each row holds one value per
 * column, in column order.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	public class SpreadsheetDataTable
	{
		private readonly List<SpreadsheetDataColumn> _columns = new List<SpreadsheetDataColumn>();
		private readonly List<object[]> _rows = new List<object[]>();

		public ReadOnlyCollection<SpreadsheetDataColumn> Columns => _columns.AsReadOnly();

		public ReadOnlyCollection<object[]> Rows => _rows.AsReadOnly();

		public void AddColumn(SpreadsheetDataColumn column)
		{
			if (column == null)
				throw new ArgumentNullException(nameof(column));

			_columns.Add(column);
		}

		public void AddColumns(IEnumerable<SpreadsheetDataColumn> columns)
		{
			if (columns == null)
				throw new ArgumentNullException(nameof(columns));

			foreach (SpreadsheetDataColumn column in columns)
				AddColumn(column);
		}

		public void AddRow(object[] row)
		{
			if (row == null)
				throw new ArgumentNullException(nameof(row));
			// The length is checked against the columns present now, so all columns must be added
			// before any row; a column added later leaves earlier rows one value short.
			if (row.Length != _columns.Count)
				throw new ArgumentException("Invalid number of columns.", nameof(row));

			_rows.Add(row);
		}

		public void AddRows(IEnumerable<object[]> rows)
		{
			if (rows == null)
				throw new ArgumentNullException(nameof(rows));

			// Rows are validated one at a time, so a bad row throws after the rows before it have
			// been added.
			foreach (object[] row in rows)
				AddRow(row);
		}
	}
}
