/*
 * Draws a position marker made of two small triangles whose tips meet at the given point, plus a
 * 30-unit vertical line through that point, and returns it as a DrawingVisual.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This is a position indicator where a solid arrow indicates the position
    /// </summary>
    internal class SolidArrowPositionIndicator : PositionIndicatorGeometry
    {
        #region Methods
        /// <summary>
        /// hitAreaThickness is not used here; pt alone fixes where the marker is drawn and how far
        /// it reaches.
        /// </summary>
        internal override DrawingVisual GetGeometryDrawingVisual(Point pt, Pen pen, double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();

            PathGeometry myPathGeometryArrowHead = new PathGeometry();
            PathFigure myPathFigure = new PathFigure();
            PolyLineSegment myLineSegment = new PolyLineSegment();

            //arrow upper head segment
            myPathFigure.StartPoint = new Point(pt.X - 4, pt.Y - 4);
            // For pt = (100, 50) this triangle runs from (96, 46) to (100, 50) to (104, 46) and
            // closes back, so it sits above pt with its tip on pt.
            myLineSegment.Points.Add(pt);
            myLineSegment.Points.Add(new Point(pt.X + 4, pt.Y - 4));
            myPathFigure.IsClosed = true;
            myPathFigure.Segments.Add(myLineSegment);
            myPathGeometryArrowHead.Figures.Add(myPathFigure);

            //arrow lower head segment
            myPathFigure = new PathFigure();
            myLineSegment = new PolyLineSegment();
            // Mirror image of the first triangle, below pt, with its tip also on pt.
            myPathFigure.StartPoint = new Point(pt.X - 4, pt.Y + 4);
            myLineSegment.Points.Add(pt);
            myLineSegment.Points.Add(new Point(pt.X + 4, pt.Y + 4));
            myPathFigure.IsClosed = true;
            myPathFigure.Segments.Add(myLineSegment);
            myPathGeometryArrowHead.Figures.Add(myPathFigure);

            //arrow middle segment
            myPathFigure = new PathFigure();
            // The shaft spans pt.Y - 15 to pt.Y + 15, for example 35 to 65 for the point above.
            myPathFigure.StartPoint = new Point(pt.X, pt.Y - 15);
            LineSegment lineSegment = new LineSegment(new Point(pt.X, pt.Y + 15), true);
            myPathFigure.Segments.Add(lineSegment);
            myPathGeometryArrowHead.Figures.Add(myPathFigure);

            // The pen's brush fills the closed triangles; the open shaft has no area, so only the
            // pen's stroke draws it.
            dc.DrawGeometry(pen.Brush, pen, myPathGeometryArrowHead);
            // Closing the context commits the drawing to the visual before it is returned.
            dc.Close();

            return drawingVisual;
        }
        #endregion Methods
    }
}
