/*
 * Draws straight grid lines for a two-axis chart: vertical lines at the X axis ticks and
 * horizontal lines at the Y axis ticks, plus those of an optional right axis, all through a drawer
 * that snaps lines to pixels. Each axis decides through its major and minor flags which of its
 * ticks get lines. All drawing happens in OnRender, so changing an axis or setting RightAxis only
 * invalidates the visual and the next render redraws everything.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    internal class GridLinesLayer : TwoAxisChartLayer
    {
        #region Dependency Properties

        public static readonly DependencyProperty GridLineColorProperty
            = DependencyProperty.Register
            (
                "GridLineColor",
                typeof(Brush),
                typeof(GridLinesLayer),
                new PropertyMetadata(new SolidColorBrush(Colors.Black))
            );

        /// <summary>
        /// Optional second vertical axis; its ticks add horizontal lines on top of the Y axis ones,
        /// and setting it triggers a redraw.
        /// </summary>
        public static readonly DependencyProperty RightAxisProperty
            = DependencyProperty.Register
            (
                "RightAxis",
                typeof(Axis),
                typeof(GridLinesLayer),
                new PropertyMetadata(null, OnRightAxisChanged)
            );

        #endregion

        public Brush GridLineColor
        {
            get { return (Brush)GetValue(GridLineColorProperty); }
            set { SetValue(GridLineColorProperty, value); }
        }

        public Axis RightAxis
        {
            get { return (Axis)GetValue(RightAxisProperty); }
            set { SetValue(RightAxisProperty, value); }
        }

        private static void OnRightAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridLinesLayer)d).UpdateAfterAxisChange();
        }

        internal override void UpdateAfterAxisChange()
        {
            InvalidateVisual();
        }

        public override bool IsAxisUsed(Axis axis)
        {
            // Reports RightAxis as used as well as whatever the base class reports.
            return base.IsAxisUsed(axis) || RightAxis == axis;
        }

        protected override void OnRender(DrawingContext context)
        {
            // One frozen 1-unit pen, built on each render from GridLineColor, serves all lines.
            var pen = new Pen(GridLineColor, 1);
            pen.Freeze();

            var height = ActualHeight;
            var width = ActualWidth;
            var lineDrawer = new SnapToPixelLineDrawer(context);

            RenderXAxisLines(lineDrawer, XAxis, width, height, pen);
            RenderYAxisLines(lineDrawer, YAxis, height, width, pen);
            if (RightAxis != null)
            {
                RenderYAxisLines(lineDrawer, RightAxis, height, width, pen);
            }
        }

        private void RenderXAxisLines(SnapToPixelLineDrawer context, Axis xAxis, double width, double height, Pen pen)
        {
            // With both flags off, no ticks are computed at all.
            if (!xAxis.ShowMajorGridLines && !xAxis.ShowMinorGridLines) { return; }

            // Tick positions are axis values; ToScreen maps each to a pixel offset across the
            // width, and every line spans the full height.
            var ticks = xAxis.Ticks(ActualWidth, new TextMeasure(this), true);

            var lines = ticks
                .Where(t => GridLineFilter(xAxis, t))
                .Select(p => ToScreen(p.Position, xAxis, width));
            
            foreach (var intercept in lines)
            {
                var line0 = new Point(intercept, 0);
                var line1 = new Point(intercept, height);
                context.DrawLine(pen, line0, line1);
            }
        }

        private void RenderYAxisLines(SnapToPixelLineDrawer context, Axis yAxis, double height, double width, Pen pen)
        {
            if (!yAxis.ShowMajorGridLines && !yAxis.ShowMinorGridLines) { return; }

            // Each tick gives a horizontal line across the full width at its screen height;
            // RightAxis reuses this method, so its lines share the same pen.
            var ticks = yAxis.Ticks(ActualHeight, new TextMeasure(this), false);
            var lines = ticks
                .Where(t => GridLineFilter(yAxis, t))
                .Select(p => ToScreen(p.Position, yAxis, height));

            foreach (var intercept in lines)
            {
                var line0 = new Point(0, intercept);
                var line1 = new Point(width, intercept);
                context.DrawLine(pen, line0, line1);
            }
        }

        private static bool GridLineFilter(Axis axis, AxisTick tick)
        {
            // && binds tighter than ||, so a major tick passes only when major lines are shown and
            // a minor tick only when minor lines are shown.
            return tick.Major && axis.ShowMajorGridLines || !tick.Major && axis.ShowMinorGridLines;
        }

        
        private static double ToScreen(double position, Axis axis, double size)
        {
            return axis.ToScreen(position, size);
        }
    }
}
