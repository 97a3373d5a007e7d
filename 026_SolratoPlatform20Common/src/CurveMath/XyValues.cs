using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.CurveMath
{
    //HC003
    /// <summary>
    /// Holds arrays of X and Y values.
    /// </summary>
    public class XyValues
    {
        /// <summary>
        /// The arrays are held by reference, not copied, so a caller that keeps the arrays passed
        /// in sees every change AddOffset makes and can change this curve's values from outside.
        /// </summary>
        private readonly float[] _xValues;
        private readonly double[] _yValues;
        private readonly IDipWarningsHandler _dipWarningsHandler;

        /// <summary>
        /// Gets the array of X values.
        /// </summary>
        public ReadOnlyCollection<float> XValues
        {
            get
            {
                // The wrapper is read-only but views the live array, so a later AddOffset shows
                // through it.
                return Array.AsReadOnly(_xValues);
            }
        }

        /// <summary>
        /// Gets the array of Y values.
        /// </summary>
        public ReadOnlyCollection<double> YValues
        {
            get
            {
                return Array.AsReadOnly(_yValues);
            }
        }

        /// <summary>
        /// Gets the number of values in the x and y arrays.
        /// </summary>
        public int Length
        {
            get
            {
                // arrays will always be of equal length
                return _xValues.Length;
            }
        }

        /// <summary>
        /// Both arrays always have the same length because the constructor rejects any other pair,
        /// so checking X alone is enough.
        /// </summary>
        private bool HasValues
        {
            get
            {
                return _xValues.Length != 0;
            }
        }

        /// <summary>
        /// Gets the x value of the first item in the XValues array.
        /// Returns null if the XValues array is empty.
        /// </summary>
        public float? XStart
        {
            get
            {
                if (!HasValues)
                {
                    return null;
                }
                return _xValues[0];
            }
        }

        /// <summary>
        /// Gets the x value of the last item in the XValues array.
        /// Returns null if the XValues array is empty.
        /// </summary>
        public float? XEnd
        {
            get
            {
                if (!HasValues)
                {
                    return null;
                }

                return _xValues[_xValues.Length - 1];
            }
        }

        /// <summary>
        /// Gets the y value of the first item in the YValues array.
        /// Returns null if the YValues array is empty.
        /// </summary>
        public double? YStart
        {
            get
            {
                if (!HasValues)
                {
                    return null;
                }
                return _yValues[0];
            }
        }

        /// <summary>
        /// Gets the y value of the last item in the YValues array.
        /// Returns null if the YValues array is empty.
        /// </summary>
        public double? YEnd
        {
            get
            {
                if (!HasValues)
                {
                    return null;
                }

                return _yValues[_yValues.Length - 1];
            }
        }

        /// <summary>
        /// Initializes a new instance of the XyValues class with no values.
        /// </summary>
        public XyValues() : this(new float[0], new double[0], null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the XyValues class with the specified x and y arrays.
        /// </summary>
        /// <param name="xValues">Array of X values.</param>
        /// <param name="yValues">Array of Y values.</param>
        public XyValues(float[] xValues, double[] yValues) : this(xValues, yValues, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the XyValues class with the specified x and y arrays and dip warnings handler.
        /// </summary>
        /// <param name="xValues">Array of X values.</param>
        /// <param name="yValues">Array of Y values.</param>
        /// <param name="dipWarningsHandler">Interface for handling curve bad data.</param>
        public XyValues(float[] xValues, double[] yValues, IDipWarningsHandler dipWarningsHandler)
        {
            // Every other member indexes both arrays with the same index, so equal lengths are
            // enforced here once.
            if (xValues == null)
            {
                throw new ArgumentNullException("xValues");
            }
            if (yValues == null)
            {
                throw new ArgumentNullException("yValues");
            }
            if (xValues.Length != yValues.Length)
            {
                throw new ArgumentException("xValues.Length != yValues.Length.");
            }

            _xValues = xValues;
            _yValues = yValues;

            _dipWarningsHandler = dipWarningsHandler;
        }

        /// <summary>
        /// Adds the specified offsets to each x and y value. No additions are done if offset is smaller than corresponding double.Epsilon or float.Epsilon.
        /// </summary>
        /// <param name="xOffset">Offset to add to x values.</param>
        /// <param name="yOffset">Offset to add to y values.</param>
        public void AddOffset(float xOffset, double yOffset)
        {
            // An offset of exactly zero, or one too small to change any value, skips the loop, so
            // it never touches the arrays.
            if (Math.Abs(xOffset) > float.Epsilon)
            {
                for (int i = 0; i < _xValues.Length; i++)
                {
                    _xValues[i] += xOffset;
                }
            }
            if (Math.Abs(yOffset) > double.Epsilon)
            {
                for (int i = 0; i < _yValues.Length; i++)
                {
                    _yValues[i] += yOffset;
                }
            }
        }

        /// <summary>
        /// Evaluate if the given Y is valid.
        /// This function determines the validity based on the given value only.
        /// Invalid value: NaN, double.MaxValue, +Infinity.
        /// Valid value: any other value.
        /// </summary>
        /// <param name="y">The y.</param>
        /// <returns>
        /// False: when <c>Y</c> contains a value which should be considered as invalid.
        /// True: when <c>Y</c> contains a value which should be considered as valid.
        /// </returns>
        public static bool IsYValid(double y)
        {
            // Negative infinity passes this test and counts as valid; only NaN, double.MaxValue
            // and positive infinity are rejected.
            return !double.IsNaN(y) && y < double.MaxValue;
        }

        /// <summary>
        /// Create new XY values out of the current containing an X range given with parameters fromX and toX.
        /// The bounds are the stored X values closest to fromX and toX.
        /// Doesn't remove any invalid data.
        /// </summary>
        /// <param name="fromX">The lower bound of X, included in the resulting array.</param>
        /// <param name="toX">The upper bound of X, included in the resulting array.</param>
        /// <returns>The newly created XY values.</returns>
        public XyValues CreateXyValuesFromX(float fromX, float toX)
        {
            return CreateXyValuesFromX(fromX, toX, true);
        }

        /// <summary>
        /// With extrapolation allowed, each bound snaps to the nearest stored X even if that X lies
        /// outside the range. With it off, the bounds are moved inward so the result stays within
        /// [fromX, toX]. Example: for X = 0,1,2,3 and range 0.6 to 2.4, the closest indices 1 and 2
        /// already fall inside.
        /// </summary>
        private XyValues CreateXyValuesFromX(float fromX, float toX, bool allowExtrapolation)
        {
            if (fromX > toX)
            {
                throw new ArgumentException("fromX > toX.");
            }

            if (Length == 0)
            {
                return new XyValues(new float[0], new double[0], _dipWarningsHandler);
            }

            int indexStart = FindClosestIndex(fromX);

            if (!allowExtrapolation)
            {
                // The index stops at the last element, so a fromX past the curve end still leaves
                // a valid index.
                while (_xValues[indexStart] < fromX && indexStart < (Length - 1))
                {
                    indexStart++;
                }
            }

            int indexEnd = FindClosestIndex(toX);

            if (!allowExtrapolation)
            {
                while (_xValues[indexEnd] > toX && indexEnd > 0)
                {
                    indexEnd--;
                }
            }

            // If the inward moves cross, for a range that falls between two samples, this length
            // becomes zero or negative, and a negative length makes the array allocation throw.
            int resArraysLength = indexEnd - indexStart + 1;
            float[] resX = new float[resArraysLength];
            double[] resY = new double[resArraysLength];

            // copy x values
            Array.Copy(_xValues, indexStart, resX, 0, resArraysLength);

            // copy y values
            Array.Copy(_yValues, indexStart, resY, 0, resArraysLength);

            return new XyValues(resX, resY, _dipWarningsHandler);
        }

        /// <summary>
        /// Create new XyValues consisting only from valid and contiguous data points in the beginning and end of the sensorgram where noise might occur. 
        /// </summary>
        /// <returns></returns>
        public XyValues CreateXyValuesWithLeadingAndTrailingBadDataRemoved()
        {
            if (_xValues.Length == 0)
            {
                return new XyValues();
            }

            // Only the leading and trailing runs are cut; invalid points between the first and
            // last valid ones are kept.
            int start = Array.FindIndex(_yValues, IsYValid);

            if (start < 0)
            {
                return new XyValues();
            }

            // FindLastIndex cannot return -1 here, because a valid value exists at or after start.
            int length = Array.FindLastIndex(_yValues, IsYValid) - start + 1;
            float[] resX = new float[length];
            double[] resY = new double[length];

            // copy x values
            Array.Copy(_xValues, start, resX, 0, length);

            // copy y values
            Array.Copy(_yValues, start, resY, 0, length);

            // The result does not carry the dip warnings handler, so IsBadData on it always
            // returns false.
            return new XyValues(resX, resY);
        }

        /// <summary>
        /// Gets an XyPoint object that wraps the X and Y values closest to the specified X value's position.
        /// The closest x value to the specified x is evaluated as index using FindClosestIndex method. Then
        /// the current x value is examined whether is valid or not. Validity is checked on y value only.
        /// Valid x y pair is the one where y is valid is indicated by method IsYValid.
        /// If the current x and y is invalid, the next x and y pair on the right and that one on the left is
        /// searched for. If there are valid values within both sides x value with closer distance to
        /// the current x is used for the return value.
        /// If there are valid x y values only on one side, that'll be used for return. 
        /// </summary>
        /// <param name="x">Position of required XyPoint object.</param>
        /// <returns>XyPoint object wrapping the X and Y values closest to the position (x) or null if no such X could be found.</returns>
        public XyPoint GetXyPointFromX(float x)
        {
            if (Length == 0)
            {
                return null;
            }

            int index = FindClosestIndex(x);
            // Validity depends only on Y. The X at an invalid point is still used to find the
            // nearest valid neighbour.
            if (!IsYValid(_yValues[index]))
            {
                int prev;
                bool leftFound = false;
                
                for (prev = index-1; prev >= 0; prev--)
                {
                    if(IsYValid(_yValues[prev]))
                    {
                        leftFound = true;
                        break;
                    }
                }

                int next;
                bool rightFound = false;
                for (next = index + 1; next < Length; next++)
                {
                    if (IsYValid(_yValues[next]))
                    {
                        rightFound = true;
                        break;
                    }
                }

                // On equal distances the strict '>' picks the left point.
                if(leftFound && rightFound)
                {
                    // choose the closer, the right with distance of the diff between x in left and right is less 
                    index = (_xValues[index] - _xValues[prev]) > (_xValues[next] - _xValues[index]) ? next : prev;
                }
                else if (leftFound)
                {
                    index = prev;
                }
                else if(rightFound)
                {
                    index = next;
                }
                else
                {
                    return null; // reaching this, there is no any valid X and Y pair in the Y array
                }
            }

            return new XyPoint(_xValues[index], _yValues[index], index);
        }

        /// <summary>
        /// Create new XyValues from the current with invalid data removed.
        /// </summary>
        /// <returns>Newly created XyValues from the current with invalid data removed.</returns>
        public XyValues CreateValidXyValues()
        {
            List<float> xValid = new List<float>();
            List<double> yValid = new List<double>();
            for (int i = 0; i < Length; i++)
            {
                if (IsYValid(_yValues[i]))
                {
                    xValid.Add(_xValues[i]);
                    yValid.Add(_yValues[i]);
                }
            }

            return new XyValues(xValid.ToArray(), yValid.ToArray(), _dipWarningsHandler);
        }

        /// <summary>
        /// Create new arrays out of the current with all data.
        /// Returns null if there is no valid data.
        /// </summary>
        /// <returns>The newly created arrays.</returns>
        public ArrayResults CreateArrays()
        {
            return CreateArrays(float.NegativeInfinity, float.PositiveInfinity);
        }

        /// <summary>
        /// Create new arrays out of the current containing data in the span given with parameters xStart and xEnd.
        /// Doesn't interpolate the bounds.
        /// Removes any invalid data.
        /// Returns null if there is no valid data.
        /// </summary>
        /// <param name="xStart">The start of the X range of requested data.</param>
        /// <param name="xEnd">The end of the X range of requested data.</param>
        /// <returns>The newly created arrays.</returns>
        public ArrayResults CreateArrays(float xStart, float xEnd)
        {
            return CreateArrays(xStart, xEnd, false);
        }

        //HC013
        /// <summary>
        /// Create new arrays out of the current containing data in the span given with parameters xStart and xEnd.
        /// Doesn't interpolate the bounds.
        /// Removes any invalid data if keepBadData is false.
        /// Returns null if there is no valid data when keepBadData is false.
        /// </summary>
        /// <param name="xStart">The start of the X range of requested data.</param>
        /// <param name="xEnd">The end of the X range of requested data.</param>
        /// <param name="keepBadData">Flag to invicate if bad data shall be kept or not.</param>
        /// <returns>The newly created arrays.</returns>
        public ArrayResults CreateArrays(float xStart, float xEnd, bool keepBadData)
        {
            XyValues xyValues = CreateXyValuesFromX(xStart, xEnd);

            if (!keepBadData)
            {
                // if no valid data in span, return null
                if (xyValues.YValues.All(y => !IsYValid(y)))
                {
                    return null;
                }

                xyValues = xyValues.CreateValidXyValues();
            }

            return new ArrayResults(Array.ConvertAll(xyValues.XValues.ToArray(), value => (double)value), Array.ConvertAll(xyValues.YValues.ToArray(), value => value));
        }

        /// <summary>
        /// Create a double[] from the current float[].
        /// </summary>
        /// <returns>The newly created double[].</returns>
        public double[] CreateXValuesDouble()
        {
            return Array.ConvertAll(_xValues, x => (double)x);
        }

        /// <summary>
        /// Calculates an interpolated double y value based on the given x within the defined bounds.
        /// Note that it checks any invalid y and x value.
        /// Rules: x or y is invalid - return NaN
        /// </summary>
        /// <param name="x">The distance from 0,0.</param>
        /// <returns>The calculated double Y value based on the indicated X value.</returns>
        public double CalculateInterpolatedY(float x)
        {
            // Comparing with a null XStart or XEnd, as on an empty curve, is false, so an empty
            // curve is checked separately.
            if(!HasValues || x < XStart || x > XEnd)
            {
                return double.NaN; // out of range
            }

            var index = FindClosestIndex(x);

            var closestXValue = _xValues[index];
            // Is the exactly found x value is found in the list?
            if (Math.Abs(x - closestXValue) < float.Epsilon)
            {
                return _yValues[index];
            }

            int index1;
            int index2;
            
            // Is the closest without lower than the indicated?
            if (x < closestXValue) // yes
            {
                // x lies between the closest X and its neighbour on the side of x, so the two
                // indices always bracket x inside the range check above.
                index1 = index - 1;
                index2 = index;
            }
            else // no
            {
                index1 = index;
                index2 = index + 1;
            }

            float x1 = _xValues[index1];
            double y1 = _yValues[index1];

            float x2 = _xValues[index2];
            double y2 = _yValues[index2];

            if (IsYValid(y1) && IsYValid(y2))
            {
                // Example: between (1, 10) and (3, 20), x = 2 gives 10 + 1 * 10 / 2 = 15.
                return y1 + ((x - x1) * (y2 - y1)) / (x2 - x1);
            }

            return double.NaN;
        }

        /// <summary>
        /// Calculates an interpolated double y value based on the given x within the defined bounds.
        /// Note that it does not check any invalid y and x value.
        /// In cases where y is NaN, the next not NaN y value is picked up and intepolated with x. If there are no such choose NaN as result of the interpolation.
        /// </summary>
        /// <param name="x"></param>
        public double CalculateInterpolatedYIgnoringNan(float x)
        {
            if (x < XStart || x > XEnd)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            var index = FindClosestIndex(x);

            float xDistance = x - _xValues[index];

            var exactMatch = Math.Abs(xDistance) < float.Epsilon;
            if(exactMatch)
            {
                double y = _yValues[index];
                if (!double.IsNaN(y))
                {
                    return y;
                }
            }

            bool aboveX = xDistance > 0;

            // On an exact match with NaN the search starts on both neighbours. Otherwise it starts
            // on the sample below x and the sample above x, whichever side the closest index lies
            // on.
            int indexBeforeIncluding = index + ((exactMatch || !aboveX) ? -1 : 0);
            int indexAfterIncluding = index + (exactMatch || aboveX ? 1 : 0);

            int nonNanBefore = FindClosestNonNanBeforeOrOn(indexBeforeIncluding);
            int nonNanAfter = FindClosestNonNanAfterOrOn(indexAfterIncluding);
            // Only NaN is skipped here, so MaxValue or +Infinity neighbours are interpolated as
            // they are.
            if (nonNanAfter < 0 || nonNanBefore < 0)
            {
                return double.NaN;
            }

            return InterpolateY(x, nonNanBefore, nonNanAfter);
        }

        private int FindClosestNonNanAfterOrOn(int index)
        {
            for (int i = index; i < _xValues.Length; i++)
            {
                if (!double.IsNaN(_yValues[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private int FindClosestNonNanBeforeOrOn(int index)
        {
            for (int i = index; i >= 0; i--)
            {
                if (!double.IsNaN(_yValues[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private double InterpolateY(float x, int index1, int index2)
        {
            float x1 = _xValues[index1];
            double y1 = _yValues[index1];

            float x2 = _xValues[index2];
            double y2 = _yValues[index2];
            
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        //HC007
        //HC002
        /// <summary>
        /// Calculates y values of report point.
        /// </summary>
        /// <param name="x">Position of required report point.</param>
        /// <param name="window">Objects which defines the window around the expected report point.</param>
        /// <returns>ReportPointLocation object if all values are available otherwise null.</returns>
        public ReportPointLocation CalculateReportPointLocation(float x, int window)
        {
            if(window < 0)
            {
                return null;
            }

            // Example: window 5 gives a half-window of 2.5 X units on each side of the report
            // point.
            float halfWindow = window / 2.0f;

            // reportpoint + halfWindow < End of curve => there are not enough data
            if(XEnd < x + halfWindow)
            {
                return null; 
            }

            XyPoint center = GetXyPointFromX(x);
            if (center == null)
            {
                return null;
            }

            // The nearest valid point can lie far from x when Y values near x are invalid; a
            // center outside the window is rejected.
            if (((x - halfWindow) > center.X) || ((x + halfWindow) < center.X))
            {
                // data was not close enough
                return null;
            }

            // The side points are placed around the found center, not around the requested x.
            XyPoint left = GetXyPointFromX(center.X - halfWindow);
            if(left == null)
            {
                return null;
            }

            XyPoint right = GetXyPointFromX(center.X + halfWindow);
            if (right == null)
            {
                return null;
            }

            return new ReportPointLocation(left, center, right);
        }

        //HC002
        /// <summary>
        /// Calculates y values of report point during data collection.
        /// </summary>
        /// <param name="x">Position of required report point.</param>
        /// <param name="window">Objects which defines the window around the expected report point.</param>
        /// <returns>ReportPointLocation object if all values are available otherwise null.</returns>
        public ReportPointLocation CalculateReportPointLocationDuringDataCollection(float x, int window)
        {
            if (window < 0)
            {
                throw new ArgumentException("Invalid report point window, cannot be less than 0");
            }

            float halfWindow = window / 2.0f;

            // reportpoint + halfWindow < End of curve => there are not enough data
            if (XEnd < x + halfWindow)
            {
                return null;
            }

            XyPoint center = GetXyPointFromX(x);
            if (center == null)
            {
                throw new ArgumentException("Failed to fetch center repoint point");
            }

            // strategy 1: use symetrical points to center, if they could not be found - 
            // --> strategy 2: fetch points that are closer to start of the sensorgram
            XyPoint left = GetXyPointFromX(center.X - halfWindow);
            if (left == null)
            {
                // When no valid left point exists, the first valid point of the curve is used, so
                // the window may become unsymmetrical.
                if (XStart.HasValue)
                {
                    left = GetXyPointFromX(XStart.Value);
                    if (left == null)
                    {
                        // no fallback was possible, no first point of curve could be found
                        throw new ArgumentException("Failed to fetch first point in curve");
                    }
                }
            }

            XyPoint right = GetXyPointFromX(center.X + halfWindow);
            if (right == null)
            {
                return null;
            }

            return new ReportPointLocation(left, center, right);
        }

        //HC002
        //HC017
        /// <summary>
        /// Calculates values represented by given ReportpPointLocation.
        /// </summary>
        /// <param name="pointLocation">ReportPointLocation that defines the borders of required area.</param>
        /// <returns>ReportPointValues containints values and center point between pointLocation.LeftPoint.X and pointLocation.RightPoint.X.</returns>
        public ReportPointValues CalculateReportPointValues(ReportPointLocation pointLocation)
        {
            if (pointLocation == null)
            {
                throw new ArgumentNullException("pointLocation");
            }

            // The location's X values are stored sample positions, so the cut includes exactly the
            // samples from left to right.
            var report = this.CreateXyValuesFromX(pointLocation.LeftPoint.X, pointLocation.RightPoint.X).CreateValidXyValues();

            if (report.Length == 0)
            {
                return null;
            }

            // The center is marked valid only when no dip is reported between the left and right
            // points.
            var center = new XyPoint(pointLocation.CenterPoint.X, pointLocation.CenterPoint.Y, pointLocation.CenterPoint.Index, !IsBadData(pointLocation.LeftPoint.X, pointLocation.RightPoint.X));

            // Fewer than three points are passed as plain Y values rather than as a curve.
            if (report.Length < 3)
            {
                return new ReportPointValues(report.YValues.ToArray(), center);
            }

            return new ReportPointValues(report, center);
        }

        /// <summary>
        /// Check if the curve is dipping.
        /// </summary>
        /// <param name="fromX">Start of the given dipping curve bound.</param>
        /// <param name="toX">End of the given dipping curve bound.</param>
        /// <returns>True if the curve is dipping, otherwise false. False, if _dipWarningsHandler is not assigned.</returns>
        public bool IsBadData(float fromX, float toX)
        {
            // Comparisons with a null XStart or XEnd are false, so an empty curve passes this
            // check.
            if (fromX > toX || fromX < XStart || toX > XEnd)
            {
                throw new ArgumentException("Argument(s) out of range.");
            }

            if (_dipWarningsHandler == null)
            {
                return false;
            }

            return _dipWarningsHandler.IsBadData(XValues, fromX, toX);
        }

        /// <summary>
        /// Subtract the xyToSubtract (must not be null) from the current (must not be null).
        /// Null result if there is no overlap.
        /// </summary>
        /// <param name="xyToSubtract">The XyValues to subtract.</param>
        /// <returns>The XyPair consisting of the X values and the subtracted Y values of the overlap area.</returns>
        public XyPair Subtract(XyValues xyToSubtract)
        {
            if (xyToSubtract == null)
            {
                throw new ArgumentNullException("xyToSubtract");
            }

            // No overlap testing
            if ((XStart > xyToSubtract.XEnd) || (XEnd < xyToSubtract.XStart))
            {
                return null;
            }

            if (xyToSubtract.XStart == null || xyToSubtract.XEnd == null)
            {
                return null;
            }

            // Create new XyValues for the actual overlap
            XyValues xyOverlap = CreateXyValuesFromX(xyToSubtract.XStart.Value, xyToSubtract.XEnd.Value, false);

            // Subtract xyToSubtract from xyOverlap and create a XyPair from the result
            return SubtractOverlap(xyOverlap, xyToSubtract);
        }

        /// <summary>
        /// Average the xyToAvarage (must not be null) from the current (must not be null).
        /// Null result if there is no overlap.
        /// </summary>
        /// <param name="xyToAverage">The XyValues to average.</param>
        /// <returns>The XyPair consisting of the X values and the averaged Y values of the overlap area.</returns>
        public XyValues Average(XyValues xyToAverage)
        {
            if (xyToAverage == null)
            {
                throw new ArgumentNullException("xyToAverage");
            }

            // No overlap testing
            if ((XStart > xyToAverage.XEnd) || (XEnd < xyToAverage.XStart))
            {
                return null;
            }

            if (xyToAverage.XStart == null || xyToAverage.XEnd == null)
            {
                return null;
            }

            // Create new XyValues for the actual overlap
            XyValues xyOverlap = CreateXyValuesFromX(xyToAverage.XStart.Value, xyToAverage.XEnd.Value, false);

            // Average xyToAverage with xyOverlap get a XyPair with new YValues
            XyPair averageOverlap = AverageOverlap(xyOverlap, xyToAverage);
            return new XyValues(averageOverlap.XValues(), averageOverlap.YValues());
        }

        /// <summary>
        /// Calculates minimum Y value among all Y values. Ignores invalid Y values. Returns NaN if there are
        /// no valid values.
        /// </summary>
        /// <returns>Minimum Y value if available otherwise <code>double.NaN</code>.</returns>
        public double CalculateMinimumY()
        {
            return YValues.Where(IsYValid).DefaultIfEmpty(double.NaN).Min();
        }

        /// <summary>
        /// Calculates maximum Y value among all Y values. Ignores invalid Y values. Returns NaN if there are
        /// no valid values.
        /// </summary>
        /// <returns>Maximum Y value if availabe otherwise <code>double.NaN</code>.</returns>
        public double CalculateMaximumY()
        {
            return YValues.Where(IsYValid).DefaultIfEmpty(double.NaN).Max();
        }

        /// <summary>
        ///  Create new XyValues by executing the vector transform on the arrays of XyValues 
        ///  using the SIMD extension in .NET.
        /// </summary>
        /// <param name="values">The XyValues to vectorize computate.</param>
        /// <param name="xTransform">The single X value transform.</param>
        /// <param name="xVecTransform">The vector X value transform.</param>
        /// <param name="yTransform">The single Y value transform.</param>
        /// <param name="yVecTransform">The vector Y value transform.</param>
        /// <returns>The XyValues that has been transformed.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static XyValues VectorizeComputation(
          XyValues values,
          SingleTransform<float> xTransform, VectorTransform<float> xVecTransform,
          SingleTransform<double> yTransform, VectorTransform<double> yVecTransform)
        {
            return new XyValues(
              Vectorized(values._xValues, xTransform, xVecTransform),
              Vectorized(values._yValues, yTransform, yVecTransform));
        }

        /// <summary>
        /// Perform a vector transform on an array of medium or high precision values.
        /// </summary>
        /// <typeparam name="T">The float or double value type.</typeparam>
        /// <param name="values">The values to transform.</param>
        /// <param name="single">The single value transform.</param>
        /// <param name="vector">The vector transform.</param>
        /// <returns>The transformed values.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static T[] Vectorized<T>(T[] values, SingleTransform<T> single, VectorTransform<T> vector) where T : struct
        {
            // Create a new array for vector output.
            // Note that the array is indexed by integer.
            // We cannot process values larger than int.Max.
            var result = new T[values.Length];

            // Determine the number of vector iterations.
            var stride = Vector<T>.Count;        // number of values computed per vector operation
            // Rounds down to a whole number of vectors. Example: 10 values with 4 per vector give
            // 8 values in vector steps and 2 handled one at a time.
            var length = result.Length / stride * stride;

            // Process values in- and out-of-place.
            for (int i = 0; i < length; i += stride)
            {
                var res = vector(new Vector<T>(values, i));
                res.CopyTo(result, i);
            }

            // Process the remainder of input values, possibly none.
            for (int i = length; i < result.Length; ++i)
            {
                result[i] = single(values[i]);
            }

            return result;
        }

        /// <summary>
        /// Finds the closest index of an X value based on a given X.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns>The index of the x with the closest distance to the indicated x.</returns>
        public int FindClosestIndex(float x)
        {
            // The binary search needs X sorted in ascending order. Unsorted X gives a meaningless
            // index.
            int index = Array.BinarySearch(_xValues, 0, Length, x);
            bool exactMatch = index >= 0;
            if (!exactMatch)
            {
                index = ~index; // correct index to next larger value in list
            }

            // No exact x found, closest is the index on the right, but adjust index because:
            // 1) For normal y value lists Array.BinarySearch returns a negative number if no exact x found. 
            //    Use the fact that the binary complement of this negative value is the next biggest
            //    index in the array (ref. Remarks for Array.BinarySearch in .Net Documentation).
            // 2) Index is adjusted to the left if x is too big and curve points are on the left.
            if (index == Length && Length > 0)
            {
                index--;
            }

            // A tie between the two neighbours goes to the lower index.
            if (index > 0 && (x - _xValues[index - 1]) <= (_xValues[index] - x))
            {
                index--;
            }

            return index;
        }

        /// <summary>
        /// Interpolates the specified x values into the collection of current stored values and fetches the y of the new points.
        /// </summary>
        /// <param name="xNewValues">The x values to ihnterpolate and which y value is required of.</param>
        /// <returns>Y values of the interpolated points for the given X values. If any x value is outside of the x range, it is given a NaN result in the return array.</returns>
        public double[] InterpolateYValues(ReadOnlyCollection<float> xNewValues)
        {
            if (xNewValues == null)
            {
                throw new ArgumentNullException("xNewValues");
            }

            // initial search for y value cannot begin with the first element in _yValues collection
            // it could be some index between the first and the last one
            var nextCandidateStart = 0;

            double[] yNewValues = new double[xNewValues.Count];
            float? xStart = XStart;
            double? yStart = YStart;
            float? xEnd = XEnd;
            double? yEnd = YEnd;
            for (int i = 0; i < xNewValues.Count; ++i)
            {
                float theNewX = xNewValues[i];
                double theNewY;

                // x - values determines point position on the horizontal axis
                // y - values determines point position on the vertical axis

                // there is no interpolation outside intervals defined by current X - values
                if (theNewX < xStart)
                {
                    theNewY = double.NaN;
                }
                else if (xStart.HasValue && Math.Abs(theNewX - xStart.Value) < float.Epsilon && yStart.HasValue)
                {
                    // the new x - value is the first x - value
                    theNewY = yStart.Value;
                }
                else if (xEnd.HasValue && Math.Abs(theNewX - xEnd.Value) < float.Epsilon && yEnd.HasValue)
                {
                    // the new x - value is the last x - value
                    theNewY = yEnd.Value;
                }
                else if (theNewX > xEnd)
                {
                    theNewY = double.NaN;
                }
                else
                {
                    // goes through the intervals until the one containing the new x - value is found
                    // the next new x - value can be from certain interval ahead but not less than value nextCandidateStart
                    while (!((_xValues[nextCandidateStart] <= theNewX) && (_xValues[nextCandidateStart + 1] > theNewX)))
                    {
                        nextCandidateStart++;
                    }

                    //iX1,iY1 point marks lower point or start
                    float iX1 = _xValues[nextCandidateStart];
                    float iX2 = _xValues[nextCandidateStart + 1];

                    //iX2,iY2 point marks upper point or end
                    double iY1 = _yValues[nextCandidateStart];
                    double iY2 = _yValues[nextCandidateStart + 1];

                    // interpolate
                    theNewY = IsYValid(iY1) && IsYValid(iY2) ? iY1 + (((theNewX - iX1) / (iX2 - iX1)) * (iY2 - iY1)) : double.NaN;
                }

                yNewValues[i] = theNewY;
            }
            return yNewValues;
        }

        //HC014
        private static XyPair SubtractOverlap(XyValues xyOverlap, XyValues xyToSubtract)
        {
            return OverlapOperation(Operation.Subtract, xyOverlap, xyToSubtract);
        }

        //HC015
        private static XyPair AverageOverlap(XyValues xyOverlap, XyValues xyToAverage)
        {
            return OverlapOperation(Operation.Average, xyOverlap, xyToAverage);
        }

        //HC016
        private static XyPair OverlapOperation(Operation operation, XyValues xyOverlap, XyValues xyOperand)
        {
            // Interpolate each xyOperand.y value based on the xyOverlap.X values
            double[] interpolatedYValues = xyOperand.InterpolateYValues(xyOverlap.XValues);
            // Some x values may not be inside the intervals of the xyOperand
            if (interpolatedYValues == null)
            {
                return null;
            }

            // _xValues of xyOverlap is already checked

            // overlap operation between xyOverlap and interpolate yOperand values
            var yValue = xyOverlap.YValues;
            var length = xyOverlap.Length;
            for (var i = 0; i < length; ++i)
            {
                var yOverlap = yValue[i];
                var yOperand = interpolatedYValues[i];
                //NaN is treated as invalid 
                if (IsYValid(yOverlap) && IsYValid(yOperand))
                {
                    switch (operation)
                    {
                        case Operation.Subtract:
                            // The interpolated array is reused to hold the results.
                            interpolatedYValues[i] = yOverlap - yOperand;
                            break;
                        case Operation.Average:
                            interpolatedYValues[i] = (yOverlap + yOperand) / 2;
                            break;
                    }
                }
                else
                {
                    interpolatedYValues[i] = double.NaN;
                }
            }

            // Copy the _xValues of xyOverlap to an array and construct a XyPair from it and interpolatedYValues
            return new XyPair(xyOverlap.XValues.ToArray(), interpolatedYValues);
        }

        /// <summary>
        /// Type of operation for XyValues self operation
        /// </summary>
        private enum Operation
        {
            Subtract,
            Average
        }
    }

    /// <summary>
    /// List containing x and y values.
    /// </summary>
    public class ArrayResults
    {
        private readonly double[] _xValues;
        private readonly double[] _yValues;

        /// <summary>
        /// List containing x values.
        /// </summary>
        /// <returns></returns>
        public double[] XValues()
        {
            return _xValues;
        }

        /// <summary>
        /// List containing y values.
        /// </summary>
        /// <returns></returns>
        public double[] YValues()
        {
            return _yValues;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xValues"></param>
        /// <param name="yValues"></param>
        public ArrayResults(double[] xValues, double[] yValues)
        {
            _xValues = xValues;
            _yValues = yValues;
        }
    }
}
