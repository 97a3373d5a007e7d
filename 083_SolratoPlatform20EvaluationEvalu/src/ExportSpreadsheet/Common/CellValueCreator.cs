namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
	using System;
	using System.Globalization;
	using DocumentFormat.OpenXml.Spreadsheet;

	/// <summary>
	/// Builds cell values in the invariant form the file format stores: numbers, booleans as 1/0,
	/// dates as OLE automation dates, and text as an index into the shared string table.
	/// </summary>
	class CellValueCreator
	{
		private const string ErrorText = "Error";

		private readonly SharedStringTablePartWithCache _sharedStringTablePartWithCache;

		public CellValueCreator(SharedStringTablePartWithCache sharedStringTablePartWithCache)
		{
			_sharedStringTablePartWithCache = sharedStringTablePartWithCache;
		}

		public CellValue CreateString(object value)
		{
			int index = StringHelpers.InsertSharedStringItem(_sharedStringTablePartWithCache, Convert.ToString(value, CultureInfo.InvariantCulture));
			return new CellValue(index.ToString(CultureInfo.InvariantCulture));
		}

		public CellValue CreateError()
		{
			return CreateString(ErrorText);
		}

		public static CellValue CreateNumber(object value)
		{
			// A symbol cell is written as its number; the symbol comes from the cell's number format.
			var number = value is ExportSpreadsheet.Table.SpreadsheetSymbolCell symbolCell ? symbolCell.Value : value;
			return new CellValue(Convert.ToDouble(number, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		}

		public static CellValue CreateBoolean(object value)
		{
			return new CellValue(Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? "1" : "0");
		}

		public static CellValue CreateDate(object value)
		{
			return new CellValue(Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToOADate().ToString("R", CultureInfo.InvariantCulture));
		}

		public static CellValue CreateEmpty()
		{
			return new CellValue(String.Empty);
		}
	}
}
