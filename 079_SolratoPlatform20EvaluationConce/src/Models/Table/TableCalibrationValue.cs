/*
 * Wraps a point's nullable calibration curve number as a sortable, comparable table cell value.
 * The value -1 marks an average row and -2 marks a trends row. Equality compares the wrapped
 * number, and ordering delegates to NaturalSortComparer. The operators treat a null reference as
 * smaller than any instance.
 */
using System.Globalization;
using Solrato.Platform20.Common.Comparer;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
	public class TableCalibrationValue
		: System.IComparable
	{
		public int? PointCalibrationCurveNumber { get; }

		/// <summary>
		/// This resolves to object.Equals, so a null number is neither average nor trends.
		/// </summary>
		public bool IsAverage => Equals(PointCalibrationCurveNumber, -1);

		public bool IsTrends => Equals(PointCalibrationCurveNumber, -2);

		public TableCalibrationValue(int? pointCalibrationCurveNumber)
		{
			PointCalibrationCurveNumber = pointCalibrationCurveNumber;
		}

		public int CompareTo(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return 0;
			}
			if (obj == null)
			{
				return 1;
			}
			// If obj is a different, non-null type, this cast throws InvalidCastException.
			var otherDataColumnValue = (TableCalibrationValue)obj;
			return NaturalSortComparer.Default.Compare(PointCalibrationCurveNumber, otherDataColumnValue.PointCalibrationCurveNumber);
		}

		public override bool Equals(object obj)
		{
			var tableConditionValue = obj as TableCalibrationValue;
			return !ReferenceEquals(tableConditionValue, null)
				&& Equals(PointCalibrationCurveNumber, tableConditionValue.PointCalibrationCurveNumber);
		}

		public static bool Equals(TableCalibrationValue x, TableCalibrationValue y)
		{
			// A null side yields a null number, so a null reference and an instance wrapping null
			// count as equal.
			return Equals(x?.PointCalibrationCurveNumber, y?.PointCalibrationCurveNumber);
		}

		public override int GetHashCode()
		{
			// A null number hashes to 0, which is consistent with Equals treating all null numbers
			// as equal.
			return PointCalibrationCurveNumber.GetHashCode();
		}

		public static bool operator ==(TableCalibrationValue x, TableCalibrationValue y)
		{
			return Equals(x, y);
		}

		public static bool operator !=(TableCalibrationValue x, TableCalibrationValue y)
		{
			return !Equals(x, y);
		}

		/// <summary>
		/// Here null &lt; null is false and null &lt; instance is true. For instance &lt; null,
		/// CompareTo returns 1, so the result is false.
		/// </summary>
		public static bool operator <(TableCalibrationValue x, TableCalibrationValue y)
		{
			if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
			{
				return false;
			}
			if (ReferenceEquals(x, null))
			{
				return true;
			}
			return x.CompareTo(y) < 0;
		}

		/// <summary>
		/// A null left side is never greater. For instance &gt; null, CompareTo returns 1, so the
		/// result is true.
		/// </summary>
		public static bool operator >(TableCalibrationValue x, TableCalibrationValue y)
		{
			if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
			{
				return false;
			}
			if (ReferenceEquals(x, null))
			{
				return false;
			}
			return x.CompareTo(y) > 0;
		}

		public override string ToString()
		{
			if (IsAverage)
			{
				return "Average";
			}
			if (IsTrends)
			{
				return "Trends";
			}
			// A null number prints "N/A". Any other number uses the current culture, so 3 prints
			// "3".
			return PointCalibrationCurveNumber?.ToString(CultureInfo.CurrentCulture) ?? "N/A";
		}
	}
}
