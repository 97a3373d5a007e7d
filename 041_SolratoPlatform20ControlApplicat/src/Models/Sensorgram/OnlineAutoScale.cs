/*
 * Computes sensorgram axis ranges while data streams in, growing the visible scale only when new
 * points need more room. ComputeIncrementalAutoScale merges the bounds each curve has added since
 * the last call and then clears them on the curve. On the first call it sets up each axis, and
 * later calls extend the current ranges. IsXScaleValid and IsYScaleValid keep that state between
 * calls, and Reset makes the next call set up the axes again. AutoScaleBounds gives the fully
 * zoomed-out range for all of the data.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class OnlineAutoScale
    {
        /// <summary>
        /// When this is false, the next computation builds the X range from scratch instead of
        /// extending currentXScale.
        /// </summary>
        public bool IsXScaleValid { get; set; }

        public bool IsYScaleValid { get; set; }

        public const double LeftCurveMarginInPercent = 2;

        /// <summary>
        /// Fraction of the current range added beyond the new data when an axis grows. For example,
        /// 0.1 on a range 50 wide adds 5.
        /// </summary>
        private readonly double _axisIncrementFactor;

        private readonly double _yAxisMinExtent;

        private readonly double _xAxisIncrementStep;

        public OnlineAutoScale( double xAxisIncrementStep, double yAxisMinExtent, double axisIncrementFactor)
        {
            _xAxisIncrementStep = xAxisIncrementStep;
            _yAxisMinExtent = yAxisMinExtent;
            _axisIncrementFactor = axisIncrementFactor;
        }

        public void Reset()
        {
            IsXScaleValid = false;
            IsYScaleValid = false;
        }

        /// <summary>
        /// Snaps to a multiple in the requested direction. With a multiple of 10 and rounding up,
        /// 43 rounds to 40, which is below 43, so the result becomes 50. With rounding down, 47
        /// first rounds to 50, which is above 47, so the result becomes 40.
        /// </summary>
        private static double MakeEvenMultiple(double value, double multipleOf, bool roundToHigher)
        {
            var result = Math.Round(value / multipleOf, MidpointRounding.AwayFromZero) * multipleOf;

            if (roundToHigher)
            {
                if (result < value)
                {
                    result += multipleOf;
                }
            } else if (result > value)
            {
                result -= multipleOf;
            }
            return result;
        }

        private static Range RoundToMinExtentIfNeeded(double min, double max, double minExtent)
        {
            if (max - min >= minExtent)
            {
                return new MinMaxRange(min, max);
            }

            // Moves the top up to a multiple of half the minimum extent and puts the bottom one
            // extent below it. For min 1, max 3 and extent 10, the top is 5 and the bottom is
            // min(-5, 1) = -5.
            var center = MakeEvenMultiple(max, minExtent / 2, true);
            return new MinMaxRange(Math.Min(center - minExtent, min), center);
        }

        private MinMaxRange InitializeXRange(double min, double max)
        {
            // With min -2, max 47 and a step of 60, the max rounds up to 60, and it is never less
            // than one step above min.
            var adjustedMax = MakeEvenMultiple(max, _xAxisIncrementStep, true);
            adjustedMax = Math.Max(min + _xAxisIncrementStep, adjustedMax);
            return new MinMaxRange(min, adjustedMax);
        }

        private Range AdjustXRange(Range range, double min, double max, ref bool updated)
        {
            // The left edge only moves out to the new minimum, with no extra padding.
            if (min < range.Min)
            {
                updated = true;
                range = new MinMaxRange(min, range.Max);
            }

            if (max > range.Max)
            {
                updated = true;
                // With a range of 0..60, new data reaching 65, a factor of 0.5 and a step of 60,
                // the max becomes 65 + 30 = 95 and then rounds up to 120.
                var adjustedMax = max + range.Size() * _axisIncrementFactor;
                adjustedMax = MakeEvenMultiple(adjustedMax, _xAxisIncrementStep, true);
                range = new MinMaxRange(range.Min, adjustedMax);
            }

            return range;
        }

        private Range AdjustYRange(Range range, double min, double max, ref bool updated)
        {
            // Uses <= and >=, so data that touches an edge also expands it. The max expansion uses
            // the size after the min has already grown.
            if (min <= range.Min)
            {
                updated = true;
                min = min - range.Size() * _axisIncrementFactor;
                range = new MinMaxRange(min, range.Max);
            }

            if (max >= range.Max)
            {
                updated = true;
                max = max + range.Size() * _axisIncrementFactor;
                range = new MinMaxRange(range.Min, max);
            }

            if (range.Size() < _yAxisMinExtent)
            {
                updated = true;
                range = RoundToMinExtentIfNeeded(range.Min, range.Max, _yAxisMinExtent);
            }

            return range;
        }

        public ScaleUpdate ComputeIncrementalAutoScale(IEnumerable<IAutoScaleSource> curves, Range currentXScale, Range currentYScale,
            ICurveAlignment curveAlignment)
        {

            bool xUpdated = false;
            bool yUpdated = false;

            var bounds = CurveDataBounds.NoBounds;
            var alignedBounds = CurveDataBounds.NoBounds;

            foreach (var curve in curves)
            {
                if (!curve.IsValid) continue;
                var incrementalBounds = curve.IncrementalDataBounds;
                var curveBounds = curve.Bounds;

                // Sensorgram curves are shifted by their baseline offset whenever an alignment
                // other than NoAlignment is active.
                if (curve.IsSensorgram && !curveAlignment.Equals(new NoAlignment()))
                {
                    var baseLineOffset = curveAlignment.YOffset(curve);
                    incrementalBounds = incrementalBounds.AddOffset(0, -baseLineOffset);
                    curveBounds = curveBounds.AddOffset(0, -baseLineOffset);
                }

                bounds = bounds.Union(incrementalBounds);
                // Clears the curve's pending bounds, so each incremental point is counted by only
                // one call.
                curve.IncrementalDataBounds = CurveDataBounds.NoBounds;
                alignedBounds = alignedBounds.Union(curveBounds);
            }

            // When no curve brought new data, the scale is reported as unchanged.
            if (!bounds.IsValid())
            {
                return new ScaleUpdate
                {
                    CurrentScale = CurveDataBounds.NoBounds,
                    FullZoomedOutScale = CurveDataBounds.NoBounds,
                    IsUpdated = false,
                };
            }

            // Pads 2% of the span from the leftmost data to the larger of the current X max and
            // the new data max. With data starting at 0, a current max of 100 and new data up to
            // 80, the left edge is -2.
            var newLeftMarginXScale = 
                alignedBounds.MinX - (Math.Max(currentXScale.Max, bounds.MaxX) - alignedBounds.MinX) *
                LeftCurveMarginInPercent / 100;

            Range newXScale;
            if (IsXScaleValid)
            {
                newXScale = AdjustXRange(currentXScale, newLeftMarginXScale, bounds.MaxX, ref xUpdated);
            }
            else
            {
                newXScale = InitializeXRange(newLeftMarginXScale, bounds.MaxX);
                xUpdated = true;
                IsXScaleValid = true;
            }

            Range newYScale;
            if (IsYScaleValid)
            {
                newYScale = AdjustYRange(currentYScale, bounds.MinY, bounds.MaxY, ref yUpdated);
            }
            else
            {
                newYScale = RoundToMinExtentIfNeeded(bounds.MinY, bounds.MaxY, _yAxisMinExtent);
                yUpdated = true;
                IsYScaleValid = true;
            }

            return new ScaleUpdate
            {
                CurrentScale = new CurveDataBounds(newXScale, newYScale),
                FullZoomedOutScale = AutoScaleBounds(alignedBounds),
                IsUpdated = xUpdated || yUpdated
            };
        }

        /// <summary>
        /// Builds the fully zoomed-out view: X gets the left margin and a max rounded up to the
        /// step, at least one step wide. Y is padded by the increment factor on both sides and kept
        /// at least the minimum extent.
        /// </summary>
        public CurveDataBounds AutoScaleBounds(CurveDataBounds bounds)
        {
            if (!bounds.IsValid()) return bounds;

            var newLeftMarginXScale = bounds.MinX - (bounds.MaxX - bounds.MinX) * LeftCurveMarginInPercent / 100;
            var xInSeconds = MakeEvenMultiple(bounds.MaxX, _xAxisIncrementStep, true);

            var xRange = RoundToMinExtentIfNeeded(newLeftMarginXScale, xInSeconds, _xAxisIncrementStep);

            var yRange = bounds.ToYRange();
            var adjustedMinY = yRange.Min - yRange.Size() * _axisIncrementFactor;
            var adjustedMaxY = yRange.Max + yRange.Size() * _axisIncrementFactor;

            yRange = RoundToMinExtentIfNeeded(adjustedMinY, adjustedMaxY, _yAxisMinExtent);

            return new CurveDataBounds(xRange, yRange);
        }
    }
}
