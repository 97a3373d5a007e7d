/*
 * Holds a zero-based row and column position and converts it to and from an A1-style reference
 * such as "AB12". Parsing upper-cases the text, reads the leading letters as a base-26 column
 * number and the following digits as the row, and subtracts one from each. Names are rebuilt
 * lazily and cached. Equality compares both indexes, and ordering is row-major.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
	using System;
	using System.Globalization;
	using System.Text;

	class CellLocation : IEquatable<CellLocation>, IComparable<CellLocation>
	{
		private readonly UInt32 _rowIndex;
		private readonly UInt32 _columnIndex;
		private String _rowName;
		private String _columnName;

		public UInt32 RowIndex => _rowIndex;

		public UInt32 ColumnIndex => _columnIndex;

		public String RowName => _rowName ?? (_rowName = BuildRowName());

		public String ColumnName => _columnName ?? (_columnName = BuildColumnName());

		/// <summary>
		/// Expects letters followed by digits, in either case. An empty string throws when its
		/// first character is read, and anything after the digits is ignored.
		/// </summary>
		public CellLocation(String cellReference)
		{
			if (cellReference == null)
				throw new ArgumentNullException(nameof(cellReference));

			String upperCaseCellReference = cellReference.ToUpperInvariant();

			int textIndex = 0;
			_columnIndex = ParseColumnIndex(upperCaseCellReference, ref textIndex);
			_rowIndex = ParseRowIndex(upperCaseCellReference, ref textIndex);
		}

		public CellLocation(int rowIndex, int columnIndex)
		{
			// The casts are checked, so a negative index throws OverflowException.
			_rowIndex = checked(((UInt32)rowIndex));
			_columnIndex = checked(((UInt32)columnIndex));
		}

		public override String ToString()
		{
			return ColumnName + RowName;
		}

		private static UInt32 ParseColumnIndex(String text, ref int textIndex)
		{
			UInt32 columnIndex = 0;
			do
			{
				Char c = text[textIndex];
				if (c < 'A' || 'Z' < c)
					break;

				// Bijective base 26 with A = 1: for "AB", A gives 1, then B gives 26 * 1 + 2 = 28,
				// which is returned as index 27.
				columnIndex = 26 * columnIndex + (UInt32)(c - 'A'+1);
				textIndex++;
			}
			while (textIndex < text.Length);
			return columnIndex - 1;
		}

		private static UInt32 ParseRowIndex(String text, ref int textIndex)
		{
			UInt32 rowIndex = 0;
			do
			{
				Char c = text[textIndex];
				if (c < '0' || '9' < c)
					break;

				rowIndex = 10 * rowIndex + (UInt32)(c - '0');
				textIndex++;
			}
			while (textIndex < text.Length);
			return rowIndex - 1;
		}

		private string BuildRowName()
		{
			return (RowIndex + 1).ToString(CultureInfo.InvariantCulture);
		}

		private String BuildColumnName()
		{
			StringBuilder sb = new StringBuilder();

			int quotient = (int)ColumnIndex;

			do
			{
				int remainder;
				// Subtracting one after each division undoes the A = 1 offset. Index 27 gives
				// remainder 1 ('B') and quotient 0, then remainder 0 ('A') and quotient -1, which
				// ends the loop with "AB".
				quotient = Math.DivRem(quotient, 26, out remainder) - 1;
				sb.Insert(0, (Char)(remainder + 'A'));
			}
			while (quotient >= 0);

			return sb.ToString();
		}

		/// <summary>
		/// Rows decide first and columns break ties; any instance sorts after null.
		/// </summary>
		public int CompareTo(CellLocation other)
		{
			if (other == null)
				return 1;

			int rowIndex = _rowIndex.CompareTo(other.RowIndex);
			if (rowIndex == 0)
				return _columnIndex.CompareTo(other.ColumnIndex);

			return rowIndex;
		}

		public override Boolean Equals(Object obj)
		{
			return Equals(obj as CellLocation);
		}

		public Boolean Equals(CellLocation other)
		{
			return other != null && Object.Equals(_rowIndex, other.RowIndex) && Object.Equals(_columnIndex, other.ColumnIndex);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				const int seed = 23 * 31;
				return (seed + (int)_rowIndex) * 31 + (int)_columnIndex;
			}
		}

		/// <summary>
		/// A null sorts before any instance and two nulls compare equal, so the relational
		/// operators accept null on either side.
		/// </summary>
		public static int Compare(CellLocation first, CellLocation second)
		{
			if (first == null)
			{
				if (second != null)
					return -1;

				return 0;
			}

			return first.CompareTo(second);
		}

		public static Boolean operator ==(CellLocation first, CellLocation second)
		{
			return Object.Equals(first, second);
		}

		public static Boolean operator !=(CellLocation first, CellLocation second)
		{
			return !Object.Equals(first, second);
		}

		public static Boolean operator <(CellLocation first, CellLocation second)
		{
			return Compare(first, second) < 0;
		}

		public static Boolean operator >(CellLocation first, CellLocation second)
		{
			return Compare(first, second) > 0;
		}

		public static Boolean operator <=(CellLocation first, CellLocation second)
		{
			return Compare(first, second) <= 0;
		}

		public static Boolean operator >=(CellLocation first, CellLocation second)
		{
			return Compare(first, second) >= 0;
		}
	}
}
