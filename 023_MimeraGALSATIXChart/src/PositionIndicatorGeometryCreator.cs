/*
 * Turns PositionIndicatorStyle values into DrawingVisuals. GetCombinedGeometry maps a list of
 * styles through GetGeometryVisual, which picks the indicator class for each style, creates a
 * fresh instance and has it draw at the given point with the given pen. Nothing is cached or
 * shared between calls, so every returned visual is new and independent of the others.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    static class PositionIndicatorGeometryCreator
    {
        /// <summary>
        /// Returns list of Position Indicator geometry
        /// </summary>
        public static List<DrawingVisual> GetCombinedGeometry(List<PositionIndicatorStyle> indicatorStyles,
            Point pt,
            Pen pen,
            double height,
            double hitAreaThickness = 0d)
        {
            // A null style list gives an empty list rather than an error; otherwise there is one
            // visual per style in list order, and a style listed twice yields two separate
            // visuals.
            List<DrawingVisual> positionIndicatorDrawingVisuals = new List<DrawingVisual>();

            if (indicatorStyles != null)
            {
                // AddRange enumerates the Select at once, so every visual is built during this
                // call rather than later.
                positionIndicatorDrawingVisuals.AddRange(indicatorStyles.Select(style =>
                {
                    return GetGeometryVisual(style, pt, pen, height, hitAreaThickness);
                }));
            }

            return positionIndicatorDrawingVisuals;
        }

        /// <summary>
        /// Returns the position indicator geometry
        /// </summary>
        public static DrawingVisual GetGeometryVisual(PositionIndicatorStyle style,
            Point pt,
            Pen pen, 
            double height,
            double hitAreaThickness)
        {
            // This starting visual is what gets returned, still empty, when the style matches none
            // of the cases below.
            DrawingVisual dv = new DrawingVisual();
            switch (style)
            {
                case PositionIndicatorStyle.Arrow:
                    ArrowPositionIndicator arrow = new ArrowPositionIndicator();
                    // Arrow through LineUp are called with only the point and pen, so their
                    // hitAreaThickness falls back to its default of zero, and the Horizontal and
                    // Line cases draw no transparent hit band from here whatever value the caller
                    // passed.
                    dv = arrow.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.Box:
                    BoxPositionIndicator box = new BoxPositionIndicator();
                    dv = box.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.Circle:
                    CirclePositionIndicator circle = new CirclePositionIndicator();
                    dv = circle.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.Horizontal:
                    HorizontalPositionIndicator horizontal = new HorizontalPositionIndicator();
                    dv = horizontal.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.LineDown:
                    LineDownPositionIndicator lineDown = new LineDownPositionIndicator();
                    dv = lineDown.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.LineLeft:
                    LineLeftPositionIndicator lineLeft = new LineLeftPositionIndicator();
                    dv = lineLeft.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.LineRight:
                    LineRightPositionIndicator lineRight = new LineRightPositionIndicator();
                    dv = lineRight.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.LineUp:
                    LineUpPositionIndicator lineUp = new LineUpPositionIndicator();
                    dv = lineUp.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.SolidArrow:
                    SolidArrowPositionIndicator solidArrow = new SolidArrowPositionIndicator();
                    dv = solidArrow.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.VerticalShortLine:
                    VerticalShortLinePositionIndicator verticalShortLine = new VerticalShortLinePositionIndicator();
                    dv = verticalShortLine.GetGeometryDrawingVisual(pt, pen);
                    break;

                case PositionIndicatorStyle.Vertical:
                    VerticalPositionIndicator verticalLine = new VerticalPositionIndicator();
                    // Only this case and FixedHandleVertical forward the caller's
                    // hitAreaThickness.
                    dv = verticalLine.GetGeometryDrawingVisual(pt, pen, hitAreaThickness);
                    break;

                case PositionIndicatorStyle.FixedHandleVertical:
                    FixedHandleVerticalPositionIndicator fixedHandleVertical = new
                        FixedHandleVerticalPositionIndicator();
                    // The height argument reaches only this indicator, through an overload that
                    // takes it between the pen and the hit-area thickness.
                    dv = fixedHandleVertical.GetGeometryDrawingVisual(pt,
                        pen,
                        height,
                        hitAreaThickness);
                    break;
            }
            return dv;
        }
    }
}
