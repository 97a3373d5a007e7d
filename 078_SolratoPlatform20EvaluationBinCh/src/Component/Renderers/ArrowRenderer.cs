/*
 * Draws a filled triangular arrowhead at the middle of a connection's cubic Bézier, sized from the
 * chart radius and turned by the two end angles. The triangle is built pointing along +X around
 * that middle point. It is then drawn inside a pushed rotation that is popped at once, so later
 * drawing on the context is unaffected.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Renderers
{
    internal static class ArrowRenderer
    {
        /// <summary>
        /// The fill is the same for every arrow; only the outline comes from the caller's pen.
        /// </summary>
        static readonly Brush ArrowBrush = ChartColors.GetBrushFromColor(BrushesAndCommon.ChartColor.N06);

        public static void DrawArrow(this DrawingContext drawingContext, Pen pen, Point startPoint, Point stopPoint, double startAngle, double stopAngle, 
            Point controlPoint1, Point controlPoint2, double maxRadius)
        {
            var lmb = PointMath.Mean(controlPoint1, controlPoint2);
            // Pairwise means of the four Bézier points, nested in the de Casteljau pattern, give
            // the curve's point at parameter one half.
            var arrowCenterPoint = PointMath.Mean(PointMath.Mean(PointMath.Mean(startPoint, controlPoint1), lmb), PointMath.Mean(lmb, PointMath.Mean(controlPoint2, stopPoint)));

            // Length is 0.0239 × maxRadius, clamped to the range 7–10. For example, maxRadius 200
            // gives about 4.78, which is raised to 7. A value of 500 gives about 11.9, which is
            // lowered to 10.
            var length = Math.Min(Math.Max(0.023890784982935155 * maxRadius, 7.0), 10.0);
            var lengthHalf = length * 1.618 / 2;
            var widthHalf = length / 2;
            var streamGeometry = new StreamGeometry();
            using (var sgc = streamGeometry.Open())
            {
                // The tip lies lengthHalf ahead on X and the two base corners lengthHalf behind,
                // at ±widthHalf. For length 10 that puts the tip 8.09 ahead and a base 10 wide
                // 8.09 behind.
                sgc.BeginFigure(new Point(arrowCenterPoint.X - lengthHalf, arrowCenterPoint.Y - widthHalf), true, true);
                sgc.LineTo(new Point(arrowCenterPoint.X + lengthHalf, arrowCenterPoint.Y), true, false);
                sgc.LineTo(new Point(arrowCenterPoint.X - lengthHalf, arrowCenterPoint.Y + widthHalf), true, false);
            }

            // The angle is the mean of the end angles, plus 180 when the start angle is the
            // larger, which flips the head. For example, 30→150 gives 90 and 150→30 gives 270.
            var rotateTransform = new RotateTransform((startAngle + stopAngle) / 2 + (startAngle > stopAngle ? 180 : 0), arrowCenterPoint.X, arrowCenterPoint.Y);
            drawingContext.PushTransform(rotateTransform);
            drawingContext.DrawGeometry(ArrowBrush, pen, streamGeometry);
            drawingContext.Pop();
        }
    }
}
