/*
 * Draws a vertical axis to the right of a chart: a line along the left edge, ticks pointing right,
 * and each major label vertically centred beside its tick, with a width that fits the widest
 * label.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.AxisViews
{
    public class RightAxisView : AxisViewBase
    {
        /// <summary>
        /// True makes the Axis inverted, unlike BottomAxisView.
        /// </summary>
        public RightAxisView() : base(true)
        {
        }

        /// <summary>
        /// Left at false, so the height is the axis length.
        /// </summary>
        internal override bool Horizontal { get; }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Note: NaN from parent, if parent is the whole layout...

            double maxHeight = Math.Max(100, availableSize.Height);
            // The height used for estimating ticks is at least 100, and exactly 100 when the
            // available height is infinite.
            if (Double.IsInfinity(maxHeight)) maxHeight = 100;

            var tickLength = MajorTickSize;

            // Calculate the maximum text length that could appear on this scale
            var maxWidth = Axis.MajorTicks(maxHeight, new TextMeasure(this), false).Concat(
                new[]{new AxisTick( 0, true)}).Select(t => t.Position).Select(
                FormattedNumberText).Select(t => t.Width).Max();

            // Width is 2 + 5 + the widest label, and height is three label lines; for a widest
            // label of 30 and a text height of 16, the size is 37 × 48.
            return new Size(TickMargin + tickLength + maxWidth, FormattedNumberText(0).Height*3);
        }

        protected override void AddAxisLine(Size size)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext renderContext = visual.RenderOpen())
            {
                // The line runs down the left edge from y = 0 to one pixel short of the height.
                new SnapToPixelLineDrawer(renderContext).DrawLine(new Pen(ForegroundColor(), 1),
                                                                   new Point(0, 0), new Point(0, size.Height - 1));
            }

            AddChild(visual);
        }

        protected override void AddTickLabel(FormattedText text, double position, Size size)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext renderContext = visual.RenderOpen())
            {
                text.SetForegroundBrush(ForegroundColor());
                // The label starts after the margin and the major tick length, and is shifted up
                // by half its height so that it is centred on the tick.
                renderContext.DrawText(text, new Point(TickMargin + MajorTickSize, position - text.Height/2.0));
            }

            AddChild(visual);
        }

        protected override void AddTick(double position, int tickSize, Size size)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext renderContext = visual.RenderOpen())
            {
                // The tick runs right from the axis line for tickSize pixels.
                new SnapToPixelLineDrawer(renderContext).DrawLine(new Pen(ForegroundColor(), 1),
                                                                  new Point(0, position), new Point(tickSize, position));
            }

            AddChild(visual);
        }
    }
}
