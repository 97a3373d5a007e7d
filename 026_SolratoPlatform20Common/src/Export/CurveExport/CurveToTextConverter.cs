/*
 * Writes curves and single points as tab-separated UTF-8 text. AddCurve turns each curve into two
 * columns, an X column and a Y column, each headed by the curve name with a suffix. AddPoint
 * stores one finished line per point. ExportTo writes the curve rows side by side first, padded
 * where a curve is shorter, then a header line followed by the point lines. Numbers use the given
 * culture, and NaN or infinite doubles and floats become empty cells.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Common.Export.CurveExport
{
    public class CurveToTextConverter
    {
        public CurveToTextConverter(CultureInfo culture)
        {
            _culture = culture;
        }

        public void AddPoint(string name, object x, object y)
        {
            // Each point line holds the name, x and y, every field followed by a space and a tab;
            // a null coordinate gives an empty field.
            _pointsToExport.Add(string.Format(_culture, "{0} \t{1} \t{2} \t", name, ConvertToString(x), ConvertToString(y)));
        }

        public void AddCurve(string name, IList<double> xValues, IList<double> yValues)
        {
            // Equal lengths keep each X and Y column pair the same height, so the padding in
            // CreateExportCurveLines stays aligned across the pair.
            if (xValues.Count != yValues.Count)
            {
                throw new ArgumentException("xValues must be of same length as yValues");
            }

            _curvesToExport.AddRange(CreateExportColumnData(name, xValues, yValues));

            // Holds the longest curve length, not counting the header row.
            _lengthOfLongestCurve = Math.Max(_lengthOfLongestCurve, xValues.Count);
        }

        public void ExportTo(Stream stream)
        {
            var exportLines = new List<string>();

            if (_curvesToExport.Count > 0)
            {
                exportLines.AddRange(CreateExportCurveLines());
            }

            if (_pointsToExport.Count > 0)
            {
                exportLines.AddRange(CreateExportPointLines());
            }

            WriteLinesToStream(stream, exportLines);
        }

        private static void WriteLinesToStream(Stream stream, IEnumerable<string> lines)
        {
            // The writer is flushed but not disposed, leaving the caller's stream open.
            var sw = new StreamWriter(stream, Encoding.UTF8);
            try
            {
                foreach (var line in lines)
                {
                    sw.WriteLine(line);
                }
            }
            finally
            {
                sw.Flush();
            }
        }

        /// <summary>
        /// Every cell string ends in a space and a tab, so cells can be joined without adding a
        /// separator.
        /// </summary>
        private IEnumerable<List<string>> CreateExportColumnData(string name, IEnumerable<double> xValues, IEnumerable<double> yValues)
        {
            var exportLines = new List<List<string>>();

            var lines = new List<string> { string.Format(_culture, "{0}_X \t", name) };
            lines.AddRange(xValues.Select(c => string.Format(_culture, "{0} \t", ConvertToString(c))));
            exportLines.Add(lines);

            lines = new List<string> { string.Format(_culture, "{0}_Y \t", name) };
            lines.AddRange(yValues.Select(c => string.Format(_culture, "{0} \t", ConvertToString(c))));
            exportLines.Add(lines);

            return exportLines;
        }

        private IEnumerable<string> CreateExportCurveLines()
        {
            // One extra row holds the headers; curves of 2 and 3 points give 4 rows, the first
            // holding the names.
            var lastRow = _lengthOfLongestCurve + 1;

            var lines = new List<string>();

            for (var currentRow = 0; currentRow < lastRow; currentRow++)
            {
                var line = "";
                foreach (var columnLine in _curvesToExport)
                {
                    if (currentRow < columnLine.Count)
                    {
                        line += columnLine[currentRow];
                    }
                    else
                    {
                        // A bare tab takes the place of a missing cell in a shorter column, so
                        // later columns stay in position.
                        line += "\t";
                    }
                }

                lines.Add(line);
            }

            // Output an empty line at the end
            lines.Add("\t");

            return lines;
        }

        private IEnumerable<string> CreateExportPointLines()
        {
            // The point section always starts with its header line, and ExportTo calls this only
            // when at least one point was added.
            var exportPointsLines = new List<string> { PointCurveHeader };
            exportPointsLines.AddRange(_pointsToExport);

            return exportPointsLines;
        }

        /// <summary>
        /// Boxed doubles and floats are routed to the typed overloads so they get culture
        /// formatting and the NaN and infinity handling; other objects use their own ToString
        /// without the culture.
        /// </summary>
        private string ConvertToString(object value)
        {
            if (value is double doubleValue)
            {
                return ConvertToString(doubleValue);
            }

            if (value is float floatValue)
            {
                return ConvertToString(floatValue);
            }

            if (value == null)
            {
                return string.Empty;
            }

            return value.ToString();
        }

        private string ConvertToString(double doubleValue)
        {
            if (double.IsInfinity(doubleValue) || double.IsNaN(doubleValue))
            {
                return string.Empty;
            }

            return doubleValue.ToString(_culture);
        }

        private string ConvertToString(float floatValue)
        {
            if (float.IsInfinity(floatValue) || float.IsNaN(floatValue))
            {
                return string.Empty;
            }

            return floatValue.ToString(_culture);
        }

        private const string PointCurveHeader = "Curve \tX \tY";
        private readonly CultureInfo _culture;

        private int _lengthOfLongestCurve;
        private readonly List<List<string>> _curvesToExport = new List<List<string>>();

        private readonly List<string> _pointsToExport = new List<string>();
    }
}
