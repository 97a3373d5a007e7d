/*
 * Draws a 20-by-20 square centred on a point with a cross through its middle, all in one
 * PathGeometry stroked with the caller's pen.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Box Position Indicator
    /// </summary>
    class BoxPositionIndicator : PositionIndicatorGeometry
    {
        /// <summary>
        /// For pt (30, 40) the square runs from (20, 30) to (40, 50), the vertical bar from (30,
        /// 30) to (30, 50) and the horizontal bar from (20, 40) to (40, 40).
        /// </summary>
        internal override DrawingVisual GetGeometryDrawingVisual(Point pt, Pen pen, double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            PathGeometry pathGeometry = new PathGeometry();

            PathFigure pf = new PathFigure();
            PolyLineSegment pls = new PolyLineSegment();
            pf.StartPoint = new Point(pt.X - 10.0, pt.Y - 10.0);
            pls.Points.Add(new Point(pt.X + 10.0, pt.Y - 10.0));
            pls.Points.Add(new Point(pt.X + 10.0, pt.Y + 10.0));
            pls.Points.Add(new Point(pt.X - 10.0, pt.Y + 10.0));
            pf.Segments.Add(pls);
            // Closing the figure adds the square's fourth edge back to the start corner.
            pf.IsClosed = true;
            pf.IsFilled = true;
            pathGeometry.Figures.Add(pf);

            pf = new PathFigure();
            pf.StartPoint = new Point(pt.X, pt.Y - 10.0);
            LineSegment ls = new LineSegment(new Point(pt.X, pt.Y + 10.0), true);
            pf.Segments.Add(ls);
            pathGeometry.Figures.Add(pf);

            pf = new PathFigure();
            pf.StartPoint = new Point(pt.X - 10.0, pt.Y);
            ls = new LineSegment(new Point(pt.X + 10.0, pt.Y), true);
            pf.Segments.Add(ls);
            pathGeometry.Figures.Add(pf);

            // A transparent rather than null brush leaves the square's interior hit-testable in
            // WPF while it stays invisible.
            dc.DrawGeometry(Brushes.Transparent, pen, pathGeometry);
            dc.Close();

            return drawingVisual;
        }
    }
}
