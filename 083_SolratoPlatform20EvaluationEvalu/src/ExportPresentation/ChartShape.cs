/*
 * Immutable description of one chart for export: a pixel extent, left, bottom and right axes, line
 * series, point markers for the left and right axis, image byte arrays and boundary lines. Each
 * constructor assigns the lists it receives straight to the properties, so the shape holds the
 * caller's list objects. The shorter ChartShape constructor forwards to the full one with the
 * shared ChartAxis.NoAxis and a new empty right-point list, so RightAxis and RightPlotPoints are
 * never null when a chart is built that way.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class ChartShape
    {
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
        public ChartAxis LeftAxis { get; }
        public ChartAxis BottomAxis { get; }
        public ChartAxis RightAxis { get; }
        public List<ChartSeries> ChartLines { get; }
        public List<ChartPlotPoints> PlotPoints { get; }
        public List<ChartPlotPoints> RightPlotPoints { get; }
        public List<byte[]> Images { get; }
        public List<ChartBoundary> Boundaries { get; }

        /// <summary>
        /// Two-axis form: the right axis becomes the invisible NoAxis and RightPlotPoints a fresh
        /// empty list, so code reading the chart need not test either for null.
        /// </summary>
        public ChartShape(
            Rectangle extent,
            ChartAxis leftAxis,
            ChartAxis bottomAxis,
            List<ChartSeries> chartLines,
            List<ChartPlotPoints> plotPoints,
            List<byte[]> images,
            List<ChartBoundary> boundaries)
            : this(
                extent,
                leftAxis,
                bottomAxis,
                ChartAxis.NoAxis,
                chartLines,
                plotPoints,
                new List<ChartPlotPoints>(),
                images,
                boundaries)
        {
        }

        public ChartShape(
            Rectangle extent,
            ChartAxis leftAxis,
            ChartAxis bottomAxis,
            ChartAxis rightAxis,
            List<ChartSeries> chartLines,
            List<ChartPlotPoints> plotPoints,
            List<ChartPlotPoints> rightPlotPoints,
            List<byte[]> images,
            List<ChartBoundary> boundaries)
        {
            LeftAxis = leftAxis;
            BottomAxis = bottomAxis;
            RightAxis = rightAxis;
            ChartLines = chartLines;
            PlotPoints = plotPoints;
            RightPlotPoints = rightPlotPoints;
            Images = images;
            Boundaries = boundaries;
            // Only the four numbers of extent are kept, not the Rectangle itself.
            X = extent.X;
            Y = extent.Y;
            Width = extent.Width;
            Height = extent.Height;
        }
    }

    public class ChartSeries
    {
        public Color Color { get; }
        public ChartSeriesShape Shape { get; }
        public List<ChartSeriesLabel> Labels { get; }
        /// <summary>
        /// XValues and YValues are held as two separate lists; nothing here checks that they have
        /// the same length.
        /// </summary>
        public List<double> XValues { get; }
        public List<double> YValues { get; }
        
        /// <summary>
        /// Label-free form: Labels becomes a new empty list, never null.
        /// </summary>
        public ChartSeries(
            List<double> xValues,
            List<double> yValues,
            Color color,
            ChartSeriesShape shape)
            : this(xValues, yValues, color, shape, new List<ChartSeriesLabel>())
        {
        }
        
        public ChartSeries(
            List<double> xValues,
            List<double> yValues,
            Color color,
            ChartSeriesShape shape,
            List<ChartSeriesLabel> labels)
        {
            XValues = xValues;
            YValues = yValues;
            Color = color;
            Shape = shape;
            Labels = labels;
        }
    }

    public class ChartSeriesLabel
    {
        public string Text { get; }

        /// <summary>
        /// Stored as given; no range check against the series' value lists is made here.
        /// </summary>
        public int CoordinateIndex { get; }

        public ChartSeriesLabel(string text, int coordinateIndex)
        {
            Text = text;
            CoordinateIndex = coordinateIndex;
        }
    }

    public class ChartPlotPoints
    {
        public double X { get; }
        public double Y { get; }
        public int ImageIndex { get; }
        public string Label { get; }

        public ChartPlotPoints(double x, double y, int imageIndex, string label)
        {
            X = x;
            Y = y;
            ImageIndex = imageIndex;
            Label = label;
        }
    }

    public class ChartBoundary
    {
        public Color Color { get; }
        public bool IsHorizontal { get; }
        public double Position { get; }
        public string DashStyles { get; }

        /// <summary>
        /// This form leaves DashStyles null; only the four-argument constructor sets it.
        /// </summary>
        public ChartBoundary(Color color, bool isHorizontal, double position)
        {
            Color = color;
            IsHorizontal = isHorizontal;
            Position = position;
        }

        /// <summary>
        /// Maps the incoming style name onto a ChartSeriesShape member name: "Dash" gives
        /// Dashed.ToString(), "DashDot" gives HighLightedAndDashed.ToString(), and any other text,
        /// including null or "Dot", falls to Line. The match is exact and case-sensitive, so "dash"
        /// also becomes Line.
        /// </summary>
        public ChartBoundary(Color color, bool isHorizontal, double position, string dashStyles) : this(color, isHorizontal, position)
        {
            switch (dashStyles)
            {
                case "Dash":
                    DashStyles = ChartSeriesShape.Dashed.ToString();
                    break;
                case "DashDot":
                    DashStyles = ChartSeriesShape.HighLightedAndDashed.ToString();
                    break;
                default:
                    DashStyles = ChartSeriesShape.Line.ToString();
                    break;
            }
        }
    }

    public class ChartAxis
    {
        /// <summary>
        /// Used only to build NoAxis: Visible is false and Text, Logarithmic and Scientific keep
        /// their defaults of null, false and false.
        /// </summary>
        private ChartAxis() => Visible = false;

        /// <summary>
        /// One instance shared by every slot that has no axis, including the right axis of each
        /// two-axis ChartShape.
        /// </summary>
        public static ChartAxis NoAxis = new ChartAxis();

        public bool Visible { get; }
        public string Text { get; }
        public bool Logarithmic { get; }
        public bool Scientific { get; }

        /// <summary>
        /// Every axis made through this public constructor is visible.
        /// </summary>
        public ChartAxis(string text, bool logarithmic, bool scientific)
        {
            Visible = true;
            Text = text;
            Logarithmic = logarithmic;
            Scientific = scientific;
        }
    }
}
