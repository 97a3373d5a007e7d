/*
 * An immutable axis-aligned box of data extents, built from sampled data, a point, explicit limits
 * or ranges, and combined by union. An empty axis is stored as min +∞ and max −∞, which Math.Min
 * and Math.Max in Union leave untouched, so NoBounds is the identity for Union. NaN inputs become
 * that empty value, and IsValid reports whether all four limits are finite.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Collections.Generic;


namespace Solrato.Platform20.Common.JalviRo.Api
{
    public class CurveDataBounds : ICloneable
	{
		public static CurveDataBounds NoBounds { get; } = new CurveDataBounds(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity);

		public double MinX { get; }

		public double MinY { get; }

		public double MaxX { get; }

		public double MaxY { get; }

		public bool IsValid()
		{
			if (double.IsInfinity(MinX) || double.IsNaN(MinX) || double.IsInfinity(MaxX) || double.IsNaN(MaxX) || 
				double.IsInfinity(MinY) || double.IsNaN(MinY) || double.IsInfinity(MaxY) || double.IsNaN(MaxY))
			{
				return false;
			}
			return true;
		}

		public CurveDataBounds(ISampleData sampleData)
		{
			// Indexes are captured before NaN samples are dropped, so each X still matches the
			// sample's original slot. Example: FirstSampleTimestamp 2, frequency 10 and samples
			// [NaN, 5, 3, NaN] give MinX 2.1, MaxX 2.2, MinY 3 and MaxY 5.
			var source = sampleData.SamplesPoints
                .Select((yValue, index) => new { YValue = yValue, Index = index })
                .Where(p => !double.IsNaN(p.YValue))
                .ToList();
			int count = source.Count();
			if (count == 0)
			{
				MinX = double.PositiveInfinity;
				MinY = double.PositiveInfinity;
				MaxX = double.NegativeInfinity;
				MaxY = double.NegativeInfinity;
			}
			else
			{
				// With a positive interval, X grows with index, so the first and last kept entries
				// give MinX and MaxX without a search.
				double sampleInterval = 1.0 / sampleData.SamplingFrequency;
				MinX = sampleData.FirstSampleTimestamp + source[0].Index * sampleInterval;
				MinY = source.Min(p => p.YValue);
				MaxX = sampleData.FirstSampleTimestamp + source[count - 1].Index * sampleInterval;
				MaxY = source.Max(p => p.YValue);
			}
		}

        public CurveDataBounds(Point point) : this(point.X, point.Y, point.X, point.Y)
        {
        }
        public CurveDataBounds(double minX, double minY, double maxX, double maxY)
        {
            MinX = double.IsNaN(minX) ? double.PositiveInfinity : minX;
            MinY = double.IsNaN(minY) ? double.PositiveInfinity : minY;
            MaxX = double.IsNaN(maxX) ? double.NegativeInfinity : maxX;
            MaxY = double.IsNaN(maxY) ? double.NegativeInfinity : maxY;
        }

        public CurveDataBounds(Range xRange, Range yRange) : this(xRange.Min, yRange.Min, xRange.Max, yRange.Max)
        {
        }

        public CurveDataBounds Union(CurveDataBounds other)
		{
			return new CurveDataBounds(Math.Min(MinX, other.MinX), Math.Min(MinY, other.MinY), Math.Max(MaxX, other.MaxX), Math.Max(MaxY, other.MaxY));
		}
        
		public static CurveDataBounds Union(IEnumerable<CurveDataBounds> bounds)
		{
			// The fold starts from NoBounds, so an empty sequence returns NoBounds.
			return bounds.Aggregate(NoBounds, (CurveDataBounds c0, CurveDataBounds c1) => c0.Union(c1));
		}

        /// <summary>
        /// Infinite limits stay infinite when shifted, so an empty axis stays empty.
        /// </summary>
        public CurveDataBounds AddOffset(double xOffset, double yOffset)
        {
            return new CurveDataBounds(MinX + xOffset, MinY + yOffset, MaxX + xOffset, MaxY + yOffset);
        }

        public object Clone()
        {
            return new CurveDataBounds(MinX, MinY, MaxX, MaxY);
        }

        /// <summary>
        /// An empty axis (min +∞) passes MinMaxRange's check because the constructor returns before
        /// comparing. A finite min above a finite max throws ArgumentException.
        /// </summary>
        public Range ToXRange()
        {
            return new MinMaxRange(MinX, MaxX);
        }

        public Range ToYRange()
        {
            return new MinMaxRange(MinY, MaxY);
        }
    }
}
