/*
 * Turns model points ordered by X into screen coordinates and passes the visible parts of the
 * polyline to an ILineDrawer. DrawLine narrows the data to the points near the X axis range, maps
 * them to the clip area and clips each consecutive pair with the Cohen–Sutherland clipper. It then
 * emits the clipped ends, starting a new line whenever a segment does not continue from the last
 * emitted point. A point with a NaN or infinite coordinate is illegal, and no segment touching it
 * is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class LineClipper
    {
        private readonly ILineDrawer _drawer;
        private readonly double _height;

        private readonly Axis _xAxis;
        private readonly Axis _yAxis;

        private readonly double _width;

        /// <summary>
        /// Coordinates are truncated to whole pixels before this comparison. Two points count as
        /// distinct only if they differ by at least 2 on one axis or by 1 on both axes.
        /// </summary>
        private const double MinDistanceSquaredBetweenPoints = 1.0;
        /// <summary>
        /// Compares X only; the binary search depends on the data being sorted by X.
        /// </summary>
        private static IComparer<Point> PointFinder { get; } = Comparer<Point>.Create((a, b) => a.X.CompareTo(b.X));

        private readonly CohenSutherlandLineClipper _clipper;

        public LineClipper(Size clipArea, Axis xAxis, Axis yAxis, ILineDrawer drawer)
        {
            _width = clipArea.Width;
            _height = clipArea.Height;
            _xAxis = xAxis;
            _yAxis = yAxis;
            _drawer = drawer;

            _clipper = new CohenSutherlandLineClipper(_width, _height);
        }

        public void DrawLine(IList<Point> modelData)
        {
            if (modelData.Count <= 1)
            {
                return;
            }

            var (previous, screenPoints) = GetScreenPointsOfInterest(modelData);

            // p1 is the last point sent to the drawer and starts illegal, so the first visible
            // segment always opens a line. p2 is the previous data point.
            var p1 = ScreenPoint.IlleglaPoint;
            var p2 = previous;
            foreach (var sdp in screenPoints)
            {
                if (p2.Legal && sdp.Legal)
                {
                    var (start, end, visible) = _clipper.Clip(p2, sdp);
                    if (visible)
                    {
                        // A start within a pixel of the last emitted point continues the current
                        // line. Any other start, such as one re-entering after an off-screen
                        // stretch, opens a new line.
                        if (DifferentPixels(start, p1))
                        {
                            var point = start.ToPoint();
                            _drawer.StartNewLine(point);
                            p1 = start;
                        }
                        if (DifferentPixels(end, p1))
                        {
                            var point = end.ToPoint();
                            _drawer.DrawLineTo(point);
                            p1 = end;
                        }
                    }
                }
                p2 = sdp;
            }
        }

        private (ScreenPoint, IEnumerable<ScreenPoint>) GetScreenPointsOfInterest(IList<Point> modelData)
        {
            var points = modelData.ToArray();
            // Each index is that of an X equal to, or the first above, the bound. It is −1 when
            // every X is below the bound.
            int from = BinarySearch(points, _xAxis.Min);
            int toExclusive = BinarySearch(points, _xAxis.Max);

            if (from < 0)
            {
                return (new ScreenPoint(), Enumerable.Empty<ScreenPoint>());
            }

            if (toExclusive < 0)
            {
                toExclusive = points.Length;
            }

            // Adds one point before Min and one after the first point at or past Max, so segments
            // crossing the edges are kept. For X 0..6 with Min 2.5 and Max 4.5, from goes 3→2 and
            // toExclusive goes 5→7.
            from = Math.Max(0, from - 1);
            toExclusive = Math.Min(points.Length, toExclusive + 2);

            if (toExclusive - from <= 1)
            {
                return (new ScreenPoint(), Enumerable.Empty<ScreenPoint>());
            }

            var previousPoint = points[from];
            // The first kept point is returned on its own because each later point is drawn as a
            // segment from its predecessor.
            var resultPoints = new ArraySegment<Point>(points, from + 1, toExclusive - from - 1);
            return (ToScreenPoint(previousPoint), ToScreen(resultPoints));
        }

        private ScreenPoint ToScreenPoint(Point data)
        {
            return ToScreenPoint(_xAxis.ToScreen(data.X, _width), _yAxis.ToScreen(data.Y, _height));
        }

        internal struct ScreenPoint
        {
            internal double X;
            internal double Y;
            internal bool Legal;

            /// <summary>
            /// A default struct has Legal false, so both this field and new ScreenPoint() are
            /// illegal.
            /// </summary>
            public static readonly ScreenPoint IlleglaPoint = new ScreenPoint();

            internal ScreenPoint(double x, double y)
            {
                X = x;
                Y = y;
                Legal = true;
            }

            public Point ToPoint()
            {
                return new Point(X, Y);
            }
        }

        private static int BinarySearch(Point[] points, double sought)
        {
            int index = Array.BinarySearch(points, new Point(sought, 0), PointFinder);
            if (index < 0)
            {
                index = ~index;
            }
            if (index == points.Length)
            {
                index = -1;
            }
            return index;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool DifferentPixels(ScreenPoint p1, ScreenPoint p2)
        {
            if (!p1.Legal || !p2.Legal)
            {
                return true;
            }
            return SquaredDistance(p1, p2) > MinDistanceSquaredBetweenPoints;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int SquaredDistance(ScreenPoint p1, ScreenPoint p2)
        {
            int dx = (int)p1.X - (int)p2.X;
            int dy = (int)p1.Y - (int)p2.Y;
            return dx * dx + dy * dy;
        }

        private IEnumerable<ScreenPoint> ToScreen(IEnumerable<Point> modelData)
        {
            // Logarithmic axes convert whole sequences, while linear ones map each point through
            // one LinearPointTransformer. Both results are lazy and are enumerated once by
            // DrawLine.
            if (_xAxis.Logarithmic || _yAxis.Logarithmic)
            {
                var xScreen = _xAxis.ToScreen(modelData.Select(p => p.X), _width);
                var yScreen = _yAxis.ToScreen(modelData.Select(p => p.Y), _height);
                return xScreen.Zip(yScreen, ToScreenPoint);
            }

            Func<Point, Point> transformer = new LinearPointTransformer(_xAxis, _yAxis, _width, _height).Transform;

            return modelData.Select(p =>
            {
                var result = transformer(p);
                return ToScreenPoint(result.X, result.Y);
            });
        }

        private static ScreenPoint ToScreenPoint(double x, double y)
        {
            if (double.IsNaN(y) || double.IsNaN(x) || double.IsInfinity(y) || double.IsInfinity(x))
            {
                return ScreenPoint.IlleglaPoint;
            }
            return new ScreenPoint(x, y);
        }
    }
}
