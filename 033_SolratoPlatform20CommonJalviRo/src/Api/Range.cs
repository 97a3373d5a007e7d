using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.JalviRo.Api
{
	/// <summary>
	/// Represents an immutable, continuous range of values.
	/// </summary>
	public abstract class Range
	{
		/// <summary>
		/// Gets the actual range determining the minimum value.
		/// </summary>
		public double Min { get; }

		/// <summary>
		/// Gets the actual range determining the maximum value.
		/// </summary>
		public double Max { get; }

		/// <summary>
		/// Gets a value indicating whether the current range represents infinity.
		/// </summary>
		public bool IsInfinite => double.IsInfinity(Min) || double.IsInfinity(Max);

		/// <summary>
		/// Only MinMaxRange and UnboundedRange can subclass, because the constructor is internal.
		/// </summary>
		internal Range(double min, double max)
		{
			Min = min;
			Max = max;
		}

        /// <summary>
        /// Creates a new range based on an existing range, 
        /// minimizing its minimum value and maximizing its maximum value.
        /// </summary>
        /// <param name="other">The other range in the merge.</param>
        /// <returns>A range representing its arguments.</returns>
        public abstract Range Merge(Range other);

		/// <summary>
		/// A range without bounds, with a positive infinite minimum and a negative infinite maximum.
		/// </summary>
		public static readonly Range NoBounds = new UnboundedRange();

		/// <summary>
		/// Determines whether the specified range contains a specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns><c>true</c> if the specified value is between the minimum and maximum 
		/// value; otherwise, <c>false</c>.</returns>
		public bool Contains(double value)
		{
			// Always false for the empty range, since Min is +inf and Max is -inf.
			return Min <= value && value <= Max;
		}

		/// <summary>
		/// Returns a range built using the passed parameters.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		/// <param name="horizontal">True if a horizontal range is desired.</param>
		/// <returns>A range between <see cref="CurveDataBounds.MinX"/> and <see cref="CurveDataBounds.MaxX"/>
		/// if <paramref name="horizontal"/> is true; otherwise, 
		/// <see cref="CurveDataBounds.MinY"/> and <see cref="CurveDataBounds.MaxY"/>, respectively.</returns>
		public static Range FromBounds(CurveDataBounds bounds, bool horizontal)
		{
			if (!horizontal)
			{
				return new MinMaxRange(bounds.MinY, bounds.MaxY);
			}
			return new MinMaxRange(bounds.MinX, bounds.MaxX);
		}

		/// <summary>
		/// Returns a range built using the values from <paramref name="values"/>.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <returns>The range including the minimum and maximum values in <paramref name="values"/>
		/// ignoring any <see cref="double.NaN"/> values. If <paramref name="values"/> is empty, 
		/// <see cref="NoBounds"/> is returned.</returns>
		public static Range FromValues(IEnumerable<double> values)
		{
			// NaNs are removed first. With no remaining values the result is NoBounds.
			var list = values.Where(v => !double.IsNaN(v)).ToList();
			if (list.Count == 0)
				return NoBounds;

			// A single value gives a zero-size range, for example 3..3.
			if (list.Count == 1)
				return new MinMaxRange(list.First(), list.First());

			return new MinMaxRange(list.Min(), list.Max());
		}

		/// <summary>
		/// Calculates the size of this instance.
		/// </summary>
		public double Size()
		{
			// On NoBounds this is -inf. On a half-infinite range it is infinite.
			return Max - Min;
		}

        /// <summary>
        /// Returns a range built using the positive values from <paramref name="values"/>.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns>The range including the minimum and maximum positive values in <paramref name="values"/>
        /// ignoring any <see cref="double.NaN"/> values. If there are no positive values, 
        /// <see cref="NoBounds"/> is returned.</returns>
        public static Range FromPositiveValues(IEnumerable<double> values)
        {
            // Zero and negatives are excluded, as a log axis needs. An all-nonpositive input gives
            // NoBounds.
            return Range.FromValues(values.Where(v => v > 0));
        }

        private class UnboundedRange : Range
		{
			public UnboundedRange()
				: base(double.PositiveInfinity, double.NegativeInfinity)
			{
			}

			public override Range Merge(Range other)
			{
				return other;
			}
		}
	}
}
