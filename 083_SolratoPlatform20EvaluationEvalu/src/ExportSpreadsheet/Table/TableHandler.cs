/*
 * Writes a SpreadsheetDataTable into a worksheet at a zero-based row and column: an optional top
 * header row, a header row, then one row per data row. The worksheet is saved at the end. Header
 * cells are shared strings with style index 1. Each data cell takes its type from its column type
 * and its value from CellValueCreator, and NumberingFormatHandler supplies its style from the
 * column format, a symbol prefix or a red error format.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common;
	using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style;
	using DocumentFormat.OpenXml;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Spreadsheet;

	class TableHandler
	{
		private readonly WorksheetPart _worksheetPart;
		private readonly SharedStringTablePartWithCache _sharedStringTablePartWithCache;
		private readonly NumberingFormatHandler _numberingFormatHandler;
		private readonly TableAppendRowsMode _appendRowsMode;

		readonly CellValueCreator _cellValueCreator;

		/// <summary>
		/// Fast mode skips the row search, so the target rows must not exist yet and must lie after
		/// every existing row, or the sheet gets duplicate or out-of-order rows.
		/// </summary>
		private Boolean IsFastMode => _appendRowsMode == TableAppendRowsMode.AssumeAllCellsAreAddedToNewRowsToImprovePerformance;

		public TableHandler(WorksheetPart worksheetPart, SharedStringTablePartWithCache sharedStringTablePartWithCache, NumberingFormatHandler numberingFormatHandler, TableAppendRowsMode appendRowsMode)
		{
			_worksheetPart = worksheetPart;
			_sharedStringTablePartWithCache = sharedStringTablePartWithCache;
			_numberingFormatHandler = numberingFormatHandler;
			_appendRowsMode = appendRowsMode;

			_cellValueCreator = new CellValueCreator(_sharedStringTablePartWithCache);
		}

		public void AppendTable(int rowIndex, int columnIndex, SpreadsheetDataTable table)
		{
			Worksheet worksheet = _worksheetPart.Worksheet;
			SheetData sheetData = worksheet.GetFirstChild<SheetData>();

			int headerCount = CreateHeaders(rowIndex, columnIndex, table, sheetData);
			// Data starts below the headers: starting at row 5 with a top header, the headers fill
			// rows 5 and 6 and the data begins at row 7.
			CreateRows(1 + headerCount + rowIndex, columnIndex, table, sheetData);

			worksheet.Save();
		}

		private int CreateHeaders(int rowIndex, int columnIndex, SpreadsheetDataTable table, SheetData sheetData)
		{
			// One non-empty TopHeader is enough to add the extra row. Columns without one then get
			// empty shared strings, since null is stored as empty text.
			Boolean hasTopHeader = table.Columns.Any(c => !String.IsNullOrEmpty(c.TopHeader));

			int headerCount = 0;
			if (hasTopHeader)
			{
				CreateHeader(rowIndex, columnIndex, table.Columns.Select(c => c.TopHeader), sheetData);
				headerCount = 1;
			}
			CreateHeader(headerCount + rowIndex, columnIndex, table.Columns.Select(c => c.Header), sheetData);

			return headerCount;
		}

		private void CreateHeader(int rowIndex, int columnIndex, IEnumerable<String> headers, OpenXmlElement sheetData)
		{
			Row row = CreateRow(sheetData, rowIndex);

			foreach (String header in headers)
			{
				int index = StringHelpers.InsertSharedStringItem(_sharedStringTablePartWithCache, header);

				Cell cell = new Cell
				{
					CellReference = new CellLocation(rowIndex, columnIndex).ToString(),
					CellValue = new CellValue(index.ToString(CultureInfo.InvariantCulture)),
					DataType = CellValues.SharedString,
					StyleIndex = 1U
				};
				row.AppendChild(cell);

				columnIndex++;
			}
		}

		private void CreateRows(int rowIndex, int columnIndex, SpreadsheetDataTable table, OpenXmlElement sheetData)
		{
			for (int tableRowIndex = 0; tableRowIndex < table.Rows.Count; tableRowIndex++)
			{
				// In normal mode an existing row is reused, and its new cells are appended after
				// the cells it already has.
				Row row = CreateRow(sheetData, rowIndex + tableRowIndex);
				object[] tableRow = table.Rows[tableRowIndex];

				for (int tableColumnIndex = 0; tableColumnIndex < table.Columns.Count; tableColumnIndex++)
				{
					SpreadsheetDataColumn column = table.Columns[tableColumnIndex];
					object value = tableRow[tableColumnIndex];

					EnumValue<CellValues> dataType;
					CellValue cellValue = CreateCellProperties(column, value, out dataType);

					Cell cell = CreateCell(rowIndex, columnIndex, tableRowIndex, tableColumnIndex, cellValue, dataType, column, value);
					row.AppendChild(cell);
				}
			}
		}

		private Row CreateRow(OpenXmlElement sheetData, int rowIndex)
		{
			if (IsFastMode)
			{
				Row row = RowHelpers.CreateOneBasedIndexRow(rowIndex);
				sheetData.AppendChild(row);
				return row;
			}

			return RowHelpers.FindOrCreateRow(sheetData, rowIndex);
		}

		private Cell CreateCell(int rowIndex, int columnIndex, int tableRowIndex, int tableColumnIndex, CellValue cellValue, EnumValue<CellValues> dataType, SpreadsheetDataColumn column, object value)
		{
			string reference = new CellLocation(rowIndex + tableRowIndex, columnIndex + tableColumnIndex).ToString();

			// Error cells ignore the column's format and store the value from CreateError as a
			// shared string with the red text format "[Red]@".
			if (cellValue == null)
			{
				Cell error = new Cell
				{
					CellReference = reference,
					CellValue = _cellValueCreator.CreateError(),
					DataType = CellValues.SharedString,
					StyleIndex = _numberingFormatHandler.CreateStyle(null, "[Red]@", wrapText: false)
				};
				return error;
			}

			SpreadsheetSymbolCell symbolCell = value as SpreadsheetSymbolCell;
			if (symbolCell != null)
			{
				string prefix = GetSymbolPrefixText(symbolCell.Symbol);
				// Symbol cells use scientific format with the symbol as a literal prefix, for
				// example "> 0.00E+00" for GreaterThan. This replaces the column's own format.
				string numberingFormatCode = prefix + "0.00E+00";

				return new Cell
				{
					CellReference = reference,
					CellValue = cellValue,
					DataType = dataType,
					StyleIndex = _numberingFormatHandler.CreateStyle(null, numberingFormatCode, wrapText: column.WrapText)
				};
			}

			return new Cell
			{
				CellReference = reference,
				CellValue = cellValue,
				DataType = dataType,
				StyleIndex = _numberingFormatHandler.CreateStyle(column.BuiltInFormat, column.CustomFormat, wrapText: column.WrapText)
			};
		}

		private static String GetSymbolPrefixText(SpreadsheetSymbol symbol)
		{
			switch (symbol)
			{
				case SpreadsheetSymbol.GreaterThan:
					return "> ";

				case SpreadsheetSymbol.LessThan:
					return "< ";

				// Any other symbol, including NotAvailable, gets no prefix.
				default:
					return String.Empty;
			}
		}

		private CellValue CreateCellProperties(SpreadsheetDataColumn column, object value, out EnumValue<CellValues> dataType)
		{
			// Compares by reference against the single sentinel instance. Both outputs are null,
			// so CreateCell writes an error cell.
			if (value == SpreadsheetError.Value)
			{
				dataType = null;
				return null;
			}

			dataType = new EnumValue<CellValues>(GetCellValues(column, value));

			// A null value or a NotAvailable symbol keeps the type chosen above but takes its
			// value from CellValueCreator.CreateEmpty.
			if (value != null)
			{
				SpreadsheetSymbolCell symbolCell = value as SpreadsheetSymbolCell;
				Boolean hasValue = symbolCell == null || symbolCell.Symbol != SpreadsheetSymbol.NotAvailable;
				if (hasValue)
					return CreateCellValue(column, value);
			}

			return CellValueCreator.CreateEmpty();
		}

		private static CellValues GetCellValues(SpreadsheetDataColumn column, object value)
		{
			// This switch and CreateCellValue must agree: a NaN double in a Number column is typed
			// as a shared string here because CreateCellValue writes it as the text "N/A".
			switch (column.ColumnType)
			{
				case SpreadsheetDataColumnType.Boolean:
					return CellValues.Boolean;

				// Date columns are typed as numbers because SpreadsheetML stores dates as serial
				// numbers displayed through a date format.
				case SpreadsheetDataColumnType.Date:
					return CellValues.Number;

				case SpreadsheetDataColumnType.Number:
					if (IsDoubleNaN(value))
						return CellValues.SharedString;

					return CellValues.Number;

				case SpreadsheetDataColumnType.String:
					return CellValues.SharedString;

				default:
					// An unknown column type throws here, before CreateCellValue's default branch
					// could write it as a string.
					throw new ArgumentException("Invalid column type.", nameof(column));
			}
		}

		private CellValue CreateCellValue(SpreadsheetDataColumn column, object value)
		{
			switch (column.ColumnType)
			{
				case SpreadsheetDataColumnType.Boolean:
					return CellValueCreator.CreateBoolean(value);

				case SpreadsheetDataColumnType.Date:
					return CellValueCreator.CreateDate(value);

				case SpreadsheetDataColumnType.Number:
					if (IsDoubleNaN(value))
						return _cellValueCreator.CreateString("N/A");

					return CellValueCreator.CreateNumber(value);

				default:
					return _cellValueCreator.CreateString(value);
			}
		}

		private static Boolean IsDoubleNaN(object value)
		{
			// Only a boxed Double counts; a float NaN or a value of any other type returns false.
			if (value is Double)
			{
				Double doubleValue = (Double)value;
				return Double.IsNaN(doubleValue);
			}

			return false;
		}
	}
}
