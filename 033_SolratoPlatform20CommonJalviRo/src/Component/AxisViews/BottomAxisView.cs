/*
 * Draws a horizontal axis below a chart: a line along the top edge, ticks hanging down from it,
 * and each major label centred under its tick, with a height that fits the longest label.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.AxisViews
{
    public class BottomAxisView : AxisViewBase
    {
        /// <summary>
        /// True makes AxisViewBase use the width as the axis length.
        /// </summary>
        internal override bool Horizontal { get; } = true;

        public BottomAxisView() : base(false)
        {
        }

        /// <summary>
        /// Width 1 is only a minimum. The height is 2 + 5 + the height of the longest label between
        /// Axis.Min and Axis.Max, so a label 16 high gives 23.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            string longestTextInRange = Axis.MajorTickLabelProvider.LongestTextInRange(Axis.Min, Axis.Max);
            FormattedText formattedText = new TextMeasure(this).FormattedText(longestTextInRange);
            return new Size(1, TickMargin + MajorTickSize + formattedText.Height);
        }

        protected override void AddAxisLine(Size size)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext renderContext = visual.RenderOpen())
            {
                // The line runs from x = -1 across the full width at y = 0, which relies on
                // ClipToBounds being false.
                new SnapToPixelLineDrawer(renderContext).DrawLine(new Pen(ForegroundColor(), 1),
                                                                  new Point(-1, 0), new Point(size.Width, 0));
            }

            AddChild(visual);
        }

        protected override void AddTickLabel(FormattedText text, double position, Size size)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext renderContext = visual.RenderOpen())
            {
                text.SetForegroundBrush(ForegroundColor());
                // Half the text width is subtracted to centre the label on its tick, and the label
                // is placed below the tick plus the margin.
                renderContext.DrawText(text, new Point(position - text.Width/2.0, TickMargin + MajorTickSize));
            }

            AddChild(visual);
        }

        protected override void AddTick(double position, int tickSize, Size size)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext renderContext = visual.RenderOpen())
            {
                // The tick runs straight down from the top edge for tickSize pixels.
                new SnapToPixelLineDrawer(renderContext).DrawLine(new Pen(ForegroundColor(), 1),
                                                                  new Point(position, 0), new Point(position, tickSize));
            }

            AddChild(visual);
        }
    }
}
