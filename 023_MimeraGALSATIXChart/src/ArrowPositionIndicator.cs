/*
 * Draws a stroke-only marker centred on a point: two chevrons whose tips meet at the point, one
 * opening upward and one opening downward, crossed by a vertical line.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Arrow Position Indicator
    /// </summary>
    class ArrowPositionIndicator : PositionIndicatorGeometry
    {
        #region Methods

        /// <summary>
        /// All three figures go into one PathGeometry; for pt (100, 50) the arms end at (96, 46)
        /// and (104, 46) above, at (96, 54) and (104, 54) below, and the line runs from (100, 35)
        /// to (100, 65).
        /// </summary>
        internal override DrawingVisual GetGeometryDrawingVisual(Point pt,
            Pen pen,
            double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            PathGeometry pathGeometry = new PathGeometry();

            PathFigure pf = new PathFigure();
            PolyLineSegment pls = new PolyLineSegment();
            pf.StartPoint = new Point(pt.X - 4.0, pt.Y - 4.0);
            pls.Points.Add(pt);
            pls.Points.Add(new Point(pt.X + 4.0, pt.Y - 4.0));
            pf.Segments.Add(pls);
            pathGeometry.Figures.Add(pf);

            pf = new PathFigure();
            pls = new PolyLineSegment();
            pf.StartPoint = new Point(pt.X - 4.0, pt.Y + 4.0);
            pls.Points.Add(pt);
            pls.Points.Add(new Point(pt.X + 4.0, pt.Y + 4.0));
            pf.Segments.Add(pls);
            pathGeometry.Figures.Add(pf);

            pf = new PathFigure();
            pf.StartPoint = new Point(pt.X, pt.Y - 15.0);
            LineSegment ls = new LineSegment(new Point(pt.X, pt.Y + 15.0), true);
            pf.Segments.Add(ls);
            pathGeometry.Figures.Add(pf);

            // The null brush means only the pen outline is drawn.
            dc.DrawGeometry(null, pen, pathGeometry);
            dc.Close();

            return drawingVisual;
        }

        #endregion
    }
}
