/*
 * Renders a vertical axis: a line along the element's right edge, ticks reaching left from it, and
 * labels right-aligned against them. Each Add* override draws one element into a new DrawingVisual
 * and adds it as a child. MeasureOverride estimates the width from the widest tick label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.AxisViews
{
    public class LeftAxisView : AxisViewBase
    {
        internal override bool Horizontal => false;

        public LeftAxisView() : base(true)
        {
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Height is at least 100 and falls back to 100 when the available height is unbounded,
            // so tick generation always gets a finite span.
            double height = Math.Max(100, availableSize.Height);
            if (double.IsInfinity(height))
                height = 100;

            // A tick at 0 is appended, so the width also fits a "0" label and Max never receives
            // an empty sequence.
            List<AxisTick> ticksToRender = Axis.MajorTicks(height, new TextMeasure(this), false).Concat(new List<AxisTick>
            {
                new AxisTick(0.0, true)
            }).ToList();
            // The width is the widest label plus the same 5 + 2 pixel margin that AddTickLabel
            // leaves, and the height is three label lines. Example: a widest label of 20 px gives
            // a width of 27.
            return new Size(7.0 + ticksToRender.Select(t => t.Position).Select(FormattedNumberText).Select(t => t.Width).Max(), FormattedNumberText(0.0).Height * 3.0);
        }

        protected override void AddAxisLine(Size size)
        {
            DrawingVisual visual = new DrawingVisual();
            // Drawn at Width − 1, so the one-pixel stroke stays inside the element.
            using (DrawingContext drawingContext = visual.RenderOpen())
                new SnapToPixelLineDrawer(drawingContext).DrawLine(new Pen(ForegroundColor(), 1.0), new Point(size.Width - 1.0, 0.0), new Point(size.Width - 1.0, size.Height - 1.0));
            AddChild(visual);
        }

        protected override void AddTickLabel(FormattedText text, double position, Size size)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                text.SetForegroundBrush(ForegroundColor());
                // The label's right edge ends 7 pixels left of the element's right edge, and the
                // label is centred vertically on the tick position.
                drawingContext.DrawText(text, new Point(size.Width - 5.0 - 2.0 - text.Width, position - text.Height / 2.0));
            }
            AddChild(visual);
        }

        protected override void AddTick(double position, int tickSize, Size size)
        {
            DrawingVisual visual = new DrawingVisual();
            // Each tick runs from tickSize pixels left of the right edge to the axis line at Width
            // − 1.
            using (DrawingContext drawingContext = visual.RenderOpen())
                new SnapToPixelLineDrawer(drawingContext).DrawLine(new Pen(ForegroundColor(), 1.0), new Point(size.Width - tickSize, position), new Point(size.Width - 1.0, position));
            AddChild(visual);
        }
    }
}
