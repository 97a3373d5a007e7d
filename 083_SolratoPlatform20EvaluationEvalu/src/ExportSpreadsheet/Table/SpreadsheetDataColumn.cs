/*
 * Describes one table column: its value type, an optional top header, a required header, a number
 * format and whether text wraps. The constructors form two families: one takes a non-negative
 * built-in format id and the other takes a non-null custom format string. Each instance therefore
 * sets exactly one of BuiltInFormat and CustomFormat and leaves the other null.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
	using System;

	public class SpreadsheetDataColumn
	{
		public SpreadsheetDataColumnType ColumnType
		{
			get;
			private set;
		}

		public String TopHeader
		{
			get;
			private set;
		}

		public String Header
		{
			get;
			private set;
		}

		public Nullable<int> BuiltInFormat
		{
			get;
			private set;
		}

		public String CustomFormat
		{
			get;
			private set;
		}

		public Boolean WrapText { get; }

		public SpreadsheetDataColumn(SpreadsheetDataColumnType columnType, String topHeader, String header, int builtInFormat)
		{
			if (header == null)
				throw new ArgumentNullException("header");
			if (builtInFormat < 0)
				throw new ArgumentException("Value is negative.", "builtInFormat");

			this.ColumnType = columnType;
			this.TopHeader = topHeader;
			this.Header = header;
			this.BuiltInFormat = builtInFormat;
		}

		/// <summary>
		/// Has no top header; the extra header row is written only if some column in the table has
		/// one.
		/// </summary>
		public SpreadsheetDataColumn(SpreadsheetDataColumnType columnType, String header, int builtInFormat)
			: this(columnType, null, header, builtInFormat)
		{
		}

		/// <summary>
		/// Only this constructor sets WrapText; every other one leaves it false.
		/// </summary>
		public SpreadsheetDataColumn(SpreadsheetDataColumnType columnType, String header, int builtInFormat, Boolean wrapText)
			: this(columnType, null, header, builtInFormat)
		{
			WrapText = wrapText;
		}

		public SpreadsheetDataColumn(SpreadsheetDataColumnType columnType, String topHeader, String header, String customFormat)
		{
			if (header == null)
				throw new ArgumentNullException("header");
			if (customFormat == null)
				throw new ArgumentNullException("customFormat");

			this.ColumnType = columnType;
			this.TopHeader = topHeader;
			this.Header = header;
			this.CustomFormat = customFormat;
		}

		public SpreadsheetDataColumn(SpreadsheetDataColumnType columnType, String header, String format)
			: this(columnType, null, header, format)
		{
		}
	}
}
