/*
 * Implements the marker for MarkerStyle.None: each overload ignores its points and style and
 * returns a new, empty DrawingVisual, so callers can add it like any other marker without
 * special-casing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    internal class NoneMarker : MarkerGeometry
    {
        internal override DrawingVisual GetGeometryVisual(IList<IList<Point>> pointsList, PointStyle pointStyle)
        {
            return new DrawingVisual();
        }

        internal override DrawingVisual GetGeometryVisual(IList<Point> points, PointStyle pointStyle)
        {
            return new DrawingVisual();
        }

        internal override DrawingVisual GetGeometryVisual(Point pt, PointStyle pointStyle)
        {
            return new DrawingVisual();
        }
    }
}
