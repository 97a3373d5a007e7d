/*
 * Static helpers for building and drawing line curves. CreateCurveCollection turns parsed curve
 * data into XYCurve objects and colors each one from the 60-entry palette in GetNewColor.
 * GetColorGradient produces evenly stepped brushes between two colors. GetLineSegments splits a
 * point list at NaN points into drawable runs, and ReducePoints drops points that lie almost on a
 * straight line using the CriticalAngle threshold. GetLabelFormat and GetFormattedLabel build
 * numeric label strings; the methods share only the static CriticalAngle field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Data;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Mimera.GALSATIX.Chart.Utility
{
    /// <summary>
    /// Container class for chart related static utility funtions.
    /// </summary>
    public static class CurveUtility
    {
        /// <summary>
        /// Creates a list of curves from the passed parsed curves information collection.
        /// </summary>
        /// <param name="curves">Parsed curves information container.</param>
        /// <param name="unitNameX">The unit name that X axis presents.</param>
        /// <param name="unitNameY">The unit name that Y axis presents on right side.</param>
        /// <returns>A list of XYCurves.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000: Dispose objects before losing scope", Justification = "It is utility function, so dispose cant be called on XYCurve Here")]
        public static List<CurveBase> CreateCurveCollection(ParsedCurvesInformation curves, string unitNameX, string unitNameY)
        {
            // A null container throws before any curve is built; an empty ParsedCurves list
            // returns an empty list.
            if (curves == null)
                throw new ArgumentNullException("curves");

            List<CurveBase> curveCollection = new List<CurveBase>();

            // Starts at 1, so the first curve gets DarkBlue. LightCoral (palette entry 0) is first
            // used by the 60th curve, since 60 % 60 is 0.
            int colorIndex = 1;

            foreach (ParsedCurveInformation currentCurve in curves.ParsedCurves)
            {
                // The nested CurveStyles initializer has no new, so it assigns DefaultStyle on the
                // object the curve's CurveStyles property already returns rather than replacing
                // it. That property must therefore be non-null right after construction. Each
                // curve gets a pen one unit wide.
                XYCurve currentXYCurve = new XYCurve(unitNameX, unitNameY)
                {
                    CurveName = currentCurve.CurveName,
                    CurveStyles =
                    {
                        DefaultStyle = new LineStyle
                        {
                            Pen = new Pen(GetNewColor(colorIndex++), 1),
                        },
                    }
                };

                // All data points of the parsed curve are added in a single call.
                currentXYCurve.AddPoint(currentCurve.DataPoints);

                curveCollection.Add(currentXYCurve);
            }

            return curveCollection;
        }

        /// <summary>
        /// Gets the brush for specific Color Index.
        /// </summary>
        /// <param name="colorIndex">The color index.</param>
        /// <returns>A brush that corresponds to specific color.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static Brush GetNewColor(int colorIndex)
        {
            // The remainder keeps any non-negative index inside the palette: 61 gives 1, which is
            // DarkBlue. A negative index gives a negative remainder such as -1, which matches no
            // case and falls through to Black.
            colorIndex = colorIndex % 60;

            switch (colorIndex)
            {
                case 0:
                    return Brushes.LightCoral;
                case 1:
                    return Brushes.DarkBlue;
                case 2:
                    return Brushes.DarkCyan;
                case 3:
                    return Brushes.DarkGoldenrod;
                case 4:
                    return Brushes.DarkGray;
                case 5:
                    return Brushes.DarkGreen;
                case 6:
                    return Brushes.DarkKhaki;
                case 7:
                    return Brushes.DarkMagenta;
                case 8:
                    return Brushes.DarkOliveGreen;
                case 9:
                    return Brushes.DarkOrange;
                case 10:
                    return Brushes.DarkOrchid;
                case 11:
                    return Brushes.DarkRed;
                case 12:
                    return Brushes.DarkSalmon;
                case 13:
                    return Brushes.DarkSeaGreen;
                case 14:
                    return Brushes.DarkSlateBlue;
                case 15:
                    return Brushes.DarkSlateGray;
                case 16:
                    return Brushes.DarkTurquoise;
                case 17:
                    return Brushes.DarkViolet;
                case 18:
                    return Brushes.DeepPink;
                case 19:
                    return Brushes.DeepSkyBlue;
                case 20:
                    return Brushes.DimGray;
                case 21:
                    return Brushes.DodgerBlue;
                case 22:
                    return Brushes.Cyan;
                case 23:
                    return Brushes.Crimson;
                case 24:
                    return Brushes.Cornsilk;
                case 25:
                    return Brushes.CornflowerBlue;
                case 26:
                    return Brushes.Coral;
                case 27:
                    return Brushes.Chocolate;
                case 28:
                    return Brushes.Chartreuse;
                case 29:
                    return Brushes.CadetBlue;
                case 30:
                    return Brushes.BurlyWood;
                case 31:
                    return Brushes.Brown;
                case 32:
                    return Brushes.BlueViolet;
                case 33:
                    return Brushes.Blue;
                case 34:
                    return Brushes.BlanchedAlmond;
                case 35:
                    return Brushes.Black;
                case 36:
                    return Brushes.Bisque;
                case 37:
                    return Brushes.Beige;
                case 38:
                    return Brushes.Azure;
                case 39:
                    return Brushes.Aquamarine;
                case 40:
                    return Brushes.Aqua;
                case 41:
                    return Brushes.AliceBlue;
                case 42:
                    return Brushes.Firebrick;
                case 43:
                    return Brushes.ForestGreen;
                case 44:
                    return Brushes.Fuchsia;
                case 45:
                    return Brushes.Gainsboro;
                case 46:
                    return Brushes.Gold;
                case 47:
                    return Brushes.Goldenrod;
                case 48:
                    return Brushes.Gray;
                case 49:
                    return Brushes.Green;
                case 50:
                    return Brushes.GreenYellow;
                case 51:
                    return Brushes.Honeydew;
                case 52:
                    return Brushes.HotPink;
                case 53:
                    return Brushes.IndianRed;
                case 54:
                    return Brushes.Indigo;
                case 55:
                    return Brushes.Ivory;
                case 56:
                    return Brushes.Khaki;
                case 57:
                    return Brushes.Lavender;
                case 58:
                    return Brushes.LavenderBlush;
                case 59:
                    return Brushes.LawnGreen;
            }

            // Reached only for negative indexes, since every remainder from 0 to 59 has its own
            // case.
            return Brushes.Black;
        }

        /// <summary>
        /// Gets the color gradient.
        /// </summary>
        /// <param name="startColor">The start color.</param>
        /// <param name="endColor">The end color.</param>
        /// <param name="steps">The steps.</param>
        /// <returns>Gradient collection.</returns>
        public static List<Brush> GetColorGradient(Color startColor, Color endColor, int steps)
        {
            List<Brush> brushList = new List<Brush>();

            // Fewer than two steps is raised to two so that the divisor steps - 1 is never zero
            // and at least two brushes come back.
            if (steps <= 1)
                steps = 2;

            // Calculate change in color from the start 
            Color colorChange = Color.FromArgb(
                (byte)((endColor.A - startColor.A) / (steps - 1)),
                (byte)((endColor.R - startColor.R) / (steps - 1)),
                (byte)((endColor.G - startColor.G) / (steps - 1)),
                (byte)((endColor.B - startColor.B) / (steps - 1)));

            // Each brush adds index times the per-channel step to the start color. Integer
            // division truncates that step, so a channel going from 0 to 255 in 3 steps gives 0,
            // 127 and 254.
            for (int index = 0; index < steps; index++)
            {
                // Create a gradient color with the color change 
                Color gradient = Color.FromArgb(
                    (byte)(startColor.A + (colorChange.A * index)),
                    (byte)(startColor.R + (colorChange.R * index)),
                    (byte)(startColor.G + (colorChange.G * index)),
                    (byte)(startColor.B + (colorChange.B * index)));

                brushList.Add(new SolidColorBrush(gradient));
            }

            return brushList;
        }

        internal static List<List<Point>> GetLineSegments(List<Point> points)
        {
            // Splits the points into runs of consecutive valid points, breaking at any point whose
            // X or Y is NaN. For example, [A, B, NaN, NaN, C] gives [[A, B], [C]]. lastPoint
            // records whether the current run holds any point, so leading or repeated NaN points
            // never produce an empty run. Empty or all-NaN input gives an empty list.
            List<List<Point>> segments = new List<List<Point>>();

            Point? lastPoint = null;
            List<Point> currentSegment = new List<Point>();

            // The list is locked while it is enumerated, so other code that locks the same list
            // cannot change it mid-loop.
            lock (points)
            {
                foreach (Point point in points)
                {
                    // Double.Equals treats NaN as equal to NaN, unlike ==, which is why this
                    // comparison detects NaN values.
                    if (point.X.Equals(Double.NaN)
                        || point.Y.Equals(Double.NaN))
                    {
                        // Last point is not a valid point
                        if (lastPoint != null)
                        {
                            segments.Add(currentSegment);

                            lastPoint = null;
                            currentSegment = new List<Point>();
                        }

                        continue;
                    }

                    currentSegment.Add(point);
                    lastPoint = point;
                }
            }

            // Add last point if left
            if (lastPoint != null)
                segments.Add(currentSegment);

            return segments;
        }

        /// <summary>
        /// Cosine of 178 degrees, about -0.99939. ReducePoints compares the cosine of the angle at
        /// a candidate point against it. A perfectly straight continuation has an angle of 180
        /// degrees and cosine -1, so only angles below 178 degrees count as corners.
        /// </summary>
        internal static double CriticalAngle = Math.Cos(178.0 * Math.PI / 180);

        internal static string GetFormattedLabel(double number, int precision)
        {
            // The N format with the invariant culture rounds to precision decimals and uses comma
            // group separators: 1234.567 with precision 2 gives "1,234.57".
            return number.ToString("N" + precision.ToString(), CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>
        /// Returns a custom numeric format string, not a formatted number. For a non-negative
        /// precision, the integer part gets one digit placeholder per digit below a million and the
        /// fraction gets precision optional digits: 123.456 with precision 2 gives "##0.##". A
        /// negative precision picks the pattern from the magnitude alone.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal static string GetLabelFormat(double number, int requiredPrecision)
        {
            string integralFormat = String.Empty;
            string fractionalFormat;

            if (requiredPrecision >= 0)
            {
                number = Math.Abs(number);

                // In case of number < 1 we should not have integral part so it should be blank.
                if (number < 1)
                {
                    integralFormat = "";
                }
                else
                {
                    // Values of 1000000 or more match no branch and keep an empty integral part.
                    if (number < 10)
                        integralFormat = "#0";
                    else if (number < 100)
                        integralFormat = "#0";
                    else if (number < 1000)
                        integralFormat = "##0";
                    else if (number < 10000)
                        integralFormat = "###0";
                    else if (number < 100000)
                        integralFormat = "####0";
                    else if (number < 1000000)
                        integralFormat = "#####0";
                }

                // Numbers from 1 up to below a million take the plain pattern, and numbers above a
                // million take a scientific one. Exactly 1000000 passes neither test and goes to
                // the else branch, giving "0" followed by the fraction.
                if (!String.IsNullOrEmpty(integralFormat) || number > 1000000)
                {
                    // +1 for the decimal point
                    if (number < 1000000)
                    {
                        // PadRight counts the dot, hence precision + 1: precision 3 gives ".###",
                        // and precision 0 leaves just ".".
                        fractionalFormat = ".".PadRight(requiredPrecision + 1, '#');
                    }
                    else
                    {
                        // need scientific format
                        // remove integral format, and reorder our precission
                        integralFormat = "";

                        // Scientific output keeps at most three fraction placeholders, so 2500000
                        // with precision 5 gives "0#.###E+0".
                        if (requiredPrecision > 3)
                            requiredPrecision = 3;

                        if (requiredPrecision < 1)
                            fractionalFormat = "0#.##E+0";
                        else
                            fractionalFormat = "0#" + ".".PadRight(requiredPrecision + 1, '#') + "E+0";
                    }
                }
                else
                {
                    // Numbers below 1 take one of three patterns. Zero gives "#0". Values above
                    // 0.001 get a fixed pattern, such as "0.##" for 0.5 with precision 2. Smaller
                    // values get an exponent pattern such as "0.##E-0".
                    if (number == 0)
                        fractionalFormat = "#0"; // put 0 at the left of dot to differenciate between view and hover
                    else if (number > 0.001)
                        fractionalFormat = "0" + ".".PadRight(requiredPrecision + 1, '#');
                    else
                        fractionalFormat = "0" + ".".PadRight(requiredPrecision + 1, '#') + "E-0";
                }
            }
            else
            {
                // With a negative precision the pattern depends only on the magnitude of the
                // number.
                number = Math.Abs(number);
                if (number > 1)
                {
                    // Rounding happens first, so 99.6 becomes 100 and takes the "##0" pattern;
                    // this integer pattern is returned on its own with no fraction.
                    number = Math.Round(number);
                    if (number < 10)
                        integralFormat = "#0";
                    else if (number < 100)
                        integralFormat = "#0";
                    else if (number < 1000)
                        integralFormat = "##0";
                    else if (number < 10000)
                        integralFormat = "###0";
                    else if (number < 100000)
                        integralFormat = "####0";
                    else if (number < 1000000)
                        integralFormat = "#####0";
                    else
                        integralFormat = "0#.##E+0";
                    return integralFormat;
                }

                // Values up to 1 get more placeholders the smaller they are: 0.5 gives "0.#0" and
                // 0.05 gives "0.##0". The value 1 itself is not above 1 and also lands here.
                if (number == 0)
                    fractionalFormat = "0.0";
                else if (number > 0.1)
                    fractionalFormat = "0.#0";
                else if (number > 0.01)
                    fractionalFormat = "0.##0";
                else if (number > 0.001)
                    fractionalFormat = "0.###0";
                else if (number > 0.0001)
                    fractionalFormat = "0.####0";
                else if (number > 0.00001)
                    fractionalFormat = "0.#####0";
                else
                    fractionalFormat = "0.###E-0";
            }

            return integralFormat + fractionalFormat;
        }

        /// <summary>
        /// Thins a polyline by dropping points that lie on an almost straight line. Starting from
        /// the first point, it scans forward for the first candidate whose angle between the last
        /// kept point and the next point is below 178 degrees. It keeps that candidate and resumes
        /// after it; when no such corner remains, it appends the last point and stops. For (0,0),
        /// (1,0), (2,0), (2,1) the result is (0,0), (2,0), (2,1).
        /// </summary>
        internal static IList<Point> ReducePoints(IList<Point> points)
        {
            // An empty list is returned as the same instance, while a single point comes back in a
            // new one-point list.
            if (points.Count == 0)
                return points;

            List<Point> returnList = new List<Point> { points[0] };

            int index = 1;
            while (index < points.Count)
            {
                bool foundCorner = false;
                for (int index2 = index; !foundCorner && index2 < points.Count - 1; index2++)
                {
                    Point lastAddedPoint = returnList[returnList.Count - 1];
                    Point candidatePoint = points[index2];
                    Point lookAheadPoint = points[index2 + 1];

                    double sideA = (lastAddedPoint - candidatePoint).Length;
                    double sideB = (candidatePoint - lookAheadPoint).Length;
                    double sideC = (lastAddedPoint - lookAheadPoint).Length;

                    // The law of cosines gives the cosine of the angle at candidatePoint. If the
                    // candidate coincides with either neighbour, a side is zero and the result is
                    // 0/0, i.e. NaN. NaN never compares greater than CriticalAngle, so a duplicate
                    // point is never kept as a corner.
                    double angle = (Math.Pow(sideA, 2) + Math.Pow(sideB, 2) - Math.Pow(sideC, 2)) / (2 * sideA * sideB);

                    if (angle > CurveUtility.CriticalAngle)
                    {
                        returnList.Add(candidatePoint);
                        foundCorner = true;
                        // Scanning resumes after the kept corner. When the corner is the
                        // second-to-last point, the next pass has no candidates and appends the
                        // final point.
                        index = index2 + 1;
                    }
                }

                if (!foundCorner)
                {
                    // With two or more input points, the final point always ends the result.
                    returnList.Add(points[points.Count - 1]);
                    break;
                }
            }

            return returnList;
        }
    }
}
