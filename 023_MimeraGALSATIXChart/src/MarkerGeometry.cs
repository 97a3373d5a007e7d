/*
 * Defines the shape contract every marker follows: three overloads turn nested point lists, one
 * flat list or a single point into a DrawingVisual styled by a PointStyle.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    internal abstract class MarkerGeometry
    {
        internal abstract DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList, PointStyle pointStyle);
        internal abstract DrawingVisual GetGeometryVisual(IList<Point> points, PointStyle pointStyle);
        internal abstract DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle);
    }
}
