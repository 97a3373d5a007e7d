/*
 * Builds the outline of a rectangle whose corners can each be rounded separately, as a new
 * StreamGeometry on every read of GetDefiningGeometry. The path starts on the top edge and runs
 * clockwise: top, right, bottom, left. Where a corner is flagged, its straight edge stops RadiusX
 * or RadiusY short and an elliptical arc joins it to the next edge. The figure is filled and
 * closed.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    /// <summary>
    /// Outline of a Width by Height rectangle at the origin whose flagged corners are rounded with
    /// RadiusX and RadiusY.
    /// </summary>
    public class ShapePartiallyRoundedRectangle
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public bool RoundTopLeft { get; set; }
        public bool RoundTopRight { get; set; }
        public bool RoundBottomLeft { get; set; }
        public bool RoundBottomRight { get; set; }

        /// <summary>
        /// A new geometry each time, built from the current values.
        /// </summary>
        public Geometry GetDefiningGeometry
        {
            get
            {
                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    var radius = new Size(RadiusX, RadiusY);
                    // Starts just after the top-left corner when that corner is rounded. The final
                    // arc then ends back at this point.
                    context.BeginFigure(new Point(RoundTopLeft ? RadiusX : 0, 0), true, true);
                    context.LineTo(new Point(Width - (RoundTopRight ? RadiusX : 0), 0), true, false);
                    if (RoundTopRight)
                    {
                        // Each arc is the small, clockwise arc between the two edge ends, using
                        // the same RadiusX/RadiusY ellipse.
                        context.ArcTo(new Point(Width, RadiusY), radius, 0, false, SweepDirection.Clockwise, true, false);
                    }

                    context.LineTo(new Point(Width, Height - (RoundBottomRight ? RadiusY : 0)), true, false);
                    if (RoundBottomRight)
                    {
                        context.ArcTo(new Point(Width - RadiusX, Height), radius, 0, false, SweepDirection.Clockwise, true, false);
                    }

                    context.LineTo(new Point(RoundBottomLeft ? RadiusX : 0, Height), true, false);
                    if (RoundBottomLeft)
                    {
                        context.ArcTo(new Point(0, Height - RadiusY), radius, 0, false, SweepDirection.Clockwise, true, false);
                    }

                    // Returns up the left edge to where the top-left arc begins, or to the origin
                    // when that corner is square.
                    context.LineTo(new Point(0, RoundTopLeft ? RadiusY : 0), true, false);
                    if (RoundTopLeft)
                    {
                        context.ArcTo(new Point(RadiusX, 0), radius, 0, false, SweepDirection.Clockwise, true, false);
                    }
                }

                return geometry;
            }
        }
    }
}
