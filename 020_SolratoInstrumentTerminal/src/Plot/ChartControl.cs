/*
 * Wraps a single-area chart in a user control that adds rubber-band zooming with an undo stack,
 * throttled redraws and tab-separated export. Mouse down records the drag origin, mouse move draws
 * the rectangle, and mouse up converts it to axis values, saves the previous view on _zoomStack
 * and zooms both axes. A double-click pops one saved view. The timer flushes suspended series
 * updates once per tick, so data can stream in without a redraw per point. Export writes either
 * all chart series merged by x value or CurveItem lists grouped by sample step, and the Excel
 * variants hand that text to a Snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Windows.Forms.DataVisualization.Charting;

namespace Solrato.InstrumentTerminal.Plot
{
    public partial class ChartControl : UserControl
    {
        /// <summary>
        /// Upper bound on saved views in _zoomStack; once it holds this many, mouse move draws no
        /// rectangle and mouse up ignores the drag.
        /// </summary>
        private const int MaxZoom = 5;

        /// <summary>
        /// Tracks whether this control has suspended series updates, so each suspend is paired with
        /// exactly one resume.
        /// </summary>
        private bool _updatesDisabled;
        /// <summary>
        /// Drag origin recorded on mouse down and used as one corner of the zoom rectangle.
        /// </summary>
        private Point _mouseDown = Point.Empty;
        /// <summary>
        /// Holds the last exported snapshot after the using block that built its text has ended.
        /// </summary>
        private Snapshot _snapshot;
        /// <summary>
        /// Views saved before each nested zoom; popped one at a time by UnZoom(false).
        /// </summary>
        private readonly Stack<ZoomItem> _zoomStack = new Stack<ZoomItem>();
        /// <summary>
        /// Hit-test filter restricted to scroll bar parts, so a drag on a scroll bar is not taken
        /// as a zoom gesture.
        /// </summary>
        private readonly ChartElementType[] _scrollBarElements = { ChartElementType.ScrollBarLargeDecrement, ChartElementType.ScrollBarLargeIncrement, ChartElementType.ScrollBarSmallDecrement, ChartElementType.ScrollBarSmallIncrement, ChartElementType.ScrollBarThumbTracker, ChartElementType.ScrollBarZoomReset };

        public ChartControl()
        {
            // Must run first because it creates _chart, which every following line reads.
            InitializeComponent();
            Series = _chart.Series;
            ChartAreas = _chart.ChartAreas;
            var x = _chart.ChartAreas[0].AxisX;
            x.ScaleView.Zoomable = true;
            x.IsMarginVisible = false;
            x.Title = "Time (s)";
            var y = _chart.ChartAreas[0].AxisY;
            y.IsStartedFromZero = false;
            y.ScaleView.Zoomable = true;
        }

        public event EventHandler<bool> ZoomUpdate;

        public SeriesCollection Series { get; private set; }

        public ChartAreaCollection ChartAreas { get; private set; }

        public string XAxisLabel
        {
            get { return _chart.ChartAreas[0].AxisX.Title; }
            set { _chart.ChartAreas[0].AxisX.Title = value; }
        }

        public string YAxisLabel
        {
            get { return _chart.ChartAreas[0].AxisY.Title; }
            set { _chart.ChartAreas[0].AxisY.Title = value; }
        }

        public bool ShowLegend
        {
            get { return _chart.Legends[0].Enabled; }
            set { _chart.Legends[0].Enabled = value; }
        }

        public bool IsZoomed
        {
            get { return _chart.ChartAreas[0].AxisX.ScaleView.IsZoomed || _chart.ChartAreas[0].AxisY.ScaleView.IsZoomed; }
        }

        /// <summary>
        /// The flag makes repeated calls harmless: only the first call after a resume suspends the
        /// chart's series.
        /// </summary>
        public void SuspendUpdates()
        {
            if (!_updatesDisabled)
            {
                _chart.Series.SuspendUpdates();
                _updatesDisabled = true;
            }
        }

        public void ResumeUpdates()
        {
            if (_updatesDisabled)
            {
                _chart.Series.ResumeUpdates();
                _updatesDisabled = false;
            }
        }

        /// <summary>
        /// With real-time updates on, redraws stay suspended and only happen when
        /// _updatesTimer_Tick briefly resumes them, at most once per 1000 ms tick. Turning them off
        /// stops the timer and resumes immediate redraws.
        /// </summary>
        public void EnableRealTimeUpdates(bool enable)
        {
            _updatesTimer.Enabled = enable;
            if (enable)
            {
                SuspendUpdates();
            }
            else
            {
                ResumeUpdates();
            }
        }

        /// <summary>
        /// A zoom from the unzoomed state pushes nothing, so after zoom A then zoom B the stack
        /// holds only A. One UnZoom(false) returns to A, and the next, finding the stack empty,
        /// resets both axes.
        /// </summary>
        public void UnZoom(bool allTheWay = true)
        {
            var axisX = _chart.ChartAreas[0].AxisX;
            var axisY = _chart.ChartAreas[0].AxisY;

            if (allTheWay == true || _zoomStack.Count == 0)
            {
                _zoomStack.Clear();
                axisX.ScaleView.ZoomReset();
                axisY.ScaleView.ZoomReset();
                FireZoomUpdate();
            }
            else
            {
                var item = _zoomStack.Pop();
                axisX.ScaleView.Zoom(item.Left, item.Right);
                axisY.ScaleView.Zoom(item.Bottom, item.Top);
                FireZoomUpdate();
            }
        }

        /// <summary>
        /// Overwrites the file and writes it in code page 1252.
        /// </summary>
        public void Export(string fileName, bool onlyVisible)
        {
            using (var stream = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(1252)))
            {
                Export(stream, onlyVisible);
            }
        }

        /// <summary>
        /// Merges all series into one table keyed by x. Each series.Tag is reset to 0 and then used
        /// as that series' read cursor, replacing whatever Tag held.
        /// </summary>
        public void Export(TextWriter writer, bool onlyVisible)
        {
            bool more = true;
            var sb = new StringBuilder("X");
            foreach (Series series in _chart.Series)
            {
                if (!onlyVisible || series.Enabled)
                {
                    series.Tag = 0;
                    sb.Append("\t");
                    sb.Append(series.Name);
                }
            }
            writer.WriteLine(sb.ToString());
            // Each pass writes one row at the smallest pending x and advances every series whose
            // next point lies within 0.001 of it. The loop ends when no cursor has points left.
            while (more)
            {
                more = false;
                // Determine the next x value:
                double x = -1;
                foreach (Series series in _chart.Series)
                {
                    if (!onlyVisible || series.Enabled)
                    {
                        int idx = (int)series.Tag;
                        if (idx < series.Points.Count)
                        {
                            double pendingX = series.Points[idx].XValue;
                            // The -1 start value means no x has been chosen yet, so the first
                            // pending x found is taken.
                            if (x < -0.1 || pendingX < x)
                            {
                                x = pendingX;
                            }
                            more = true;
                        }
                    }
                }
                if (!more)
                {
                    break;
                }

                sb.Clear();
                sb.Append(x.ToString(NumberFormatInfo.CurrentInfo));
                sb.Append("\t");
                foreach (Series series in _chart.Series)
                {
                    if (!onlyVisible || series.Enabled)
                    {
                        int idx = (int)series.Tag;
                        if (idx < series.Points.Count)
                        {
                            double pendingX = series.Points[idx].XValue;
                            // Example: series A has points at x 0 and 1 and series B has one at
                            // 0.5. The first row is x 0; A advances, while B writes its pending y
                            // and keeps its cursor, so that point is written again on the 0.5 row.
                            if (Math.Abs(x - pendingX) < 0.001)
                            {
                                series.Tag = idx + 1;
                            }
                            sb.Append(series.Points[idx].YValues[0].ToString(NumberFormatInfo.CurrentInfo));
                        }
                        // A tab follows every included series, including exhausted ones, so
                        // columns stay aligned with the header and each row ends in a tab.
                        sb.Append("\t");
                    }
                }
                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Exports only enabled series into memory rather than to a file. Any exception is shown to
        /// the user in a message box instead of being thrown to the caller.
        /// </summary>
        public void ExportToExcel(Form parent)
        {
            try
            {
                using (var writer = new StringWriter())
                {
                    Export(writer, true);
                    _snapshot = new Snapshot(writer.ToString());
                    _snapshot.OpenInExcel(parent);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(parent, ex.Message);
            }
        }

        /// <summary>
        /// Sorting by CompareTo puts curves with equal DeltaXMillis next to each other, so each
        /// group shares one X column. Example: A and B with a 100 ms step and C with 1000 ms give
        /// the header "X, A, B, X, C" separated by tabs.
        /// </summary>
        internal void Export(TextWriter writer, bool onlyVisible, IEnumerable<CurveItem> curves)
        {
            // Copy the curves to a list to make them sortable:
            var sortedCurves = new List<CurveItem>();
            foreach (var curve in curves)
            {
                if (!onlyVisible || curve.Series.Enabled)
                {
                    sortedCurves.Add(curve);
                }
            }
            sortedCurves.Sort();

            // Print the header line:
            int split = 0;
            var sb = new StringBuilder();
            foreach (var curve in sortedCurves)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\t");
                }
                // split starts at 0, so the first curve always opens an X column unless its step
                // is 0.
                if (split != curve.DeltaXMillis)
                {
                    split = curve.DeltaXMillis;
                    sb.Append("X\t");
                }
                sb.Append(curve.Name);
            }
            writer.WriteLine(sb.ToString());

            // And print the data lines:
            for (int lineIdx = 0; ; ++lineIdx)
            {
                bool any = false;
                bool padding = false;
                split = 0;
                sb.Clear();
                foreach (var curve in sortedCurves)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("\t");
                    }
                    // The X value of a group comes from its first curve. If that curve has no
                    // point at lineIdx, padding is set and the y cells of the whole group are left
                    // empty.
                    if (split != curve.DeltaXMillis)
                    {
                        split = curve.DeltaXMillis;
                        if (curve.Series.Points.Count > lineIdx)
                        {
                            padding = false;
                            sb.Append(curve.Series.Points[lineIdx].XValue.ToString(NumberFormatInfo.CurrentInfo));
                        }
                        else
                        {
                            padding = true;
                        }
                        sb.Append("\t");
                    }
                    if (curve.Series.Points.Count > lineIdx && !padding)
                    {
                        sb.Append(curve.Series.Points[lineIdx].YValues[0].ToString(NumberFormatInfo.CurrentInfo));
                        any = true;
                    }
                }
                // Stops at the first line where no curve contributed a y value.
                if (!any)
                {
                    break;
                }
                writer.WriteLine(sb.ToString());
            }
        }

        internal void ExportToExcel(Form parent, IEnumerable<CurveItem> curves)
        {
            try
            {
                using (var writer = new StringWriter())
                {
                    Export(writer, true, curves);
                    _snapshot = new Snapshot(writer.ToString());
                    _snapshot.OpenInExcel(parent);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(parent, ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK; an exception is shown in a message box
        /// and yields false.
        /// </summary>
        public bool ShowShowCurvesDialog(Form parent)
        {
            try
            {
                using (var dialog = new ShowCurvesDialogBox(_chart.Series))
                {
                    return dialog.ShowDialog(parent) == DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(parent, ex.Message);
                return false;
            }
        }

        private void FireZoomUpdate()
        {
            // Subscribers receive the current IsZoomed state, which is false after a full reset.
            ZoomUpdate?.Invoke(this, IsZoomed);
        }

        private bool IsOnScrollBar(Point pt)
        {
            // HitTest with the element filter returns results only for scroll bar parts, so any
            // other type means the point lies on a scroll bar.
            var ht = _chart.HitTest(pt.X, pt.Y, true, _scrollBarElements)[0];
            return ht.ChartElementType != ChartElementType.Nothing;
        }

        /// <summary>
        /// Gives the same rectangle whichever direction the mouse was dragged.
        /// </summary>
        private static Rectangle CreateRectangle(Point p1, Point p2)
        {
            return new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p1.X - p2.X), Math.Abs(p1.Y - p2.Y));
        }

        /// <summary>
        /// Widens a range outward to multiples of a power of ten. Example: 3.2 to 47.8 gives a
        /// span/10 of 4.46, which rounds up to magnitude 10. min becomes floor(-0.68)*10 = -10 and
        /// max becomes floor(5.78)*10 = 50.
        /// </summary>
        private void AdjustAxisValues(ref double min, ref double max)
        {
            double magnitude = Math.Pow(10.0, Convert.ToInt32(Math.Ceiling(Math.Log10(Math.Abs((max - min) / 10.0)))));
            min = Math.Floor((min - magnitude) / magnitude) * magnitude;
            max = Math.Floor((max + magnitude) / magnitude) * magnitude;
        }

        private void _chart_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = e.Location;
        }

        private void _chart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (IsOnScrollBar(e.Location)) { return; }

                if (e.Button == MouseButtons.Left && _zoomStack.Count < MaxZoom)
                {
                    // Repaints the chart to erase the previous rectangle, because the one drawn
                    // through CreateGraphics is not kept by the chart.
                    _chart.Refresh();
                    using (var gr = _chart.CreateGraphics())
                    {
                        gr.DrawRectangle(Pens.DarkSlateGray, CreateRectangle(_mouseDown, e.Location));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        private void _chart_MouseUp(object sender, MouseEventArgs e)
        {
            var axisX = _chart.ChartAreas[0].AxisX;
            var axisY = _chart.ChartAreas[0].AxisY;

            try
            {
                if (_zoomStack.Count >= MaxZoom) { return; }

                var zoomRectangle = CreateRectangle(_mouseDown, e.Location); 

                if (e.Button == MouseButtons.Left)
                {
                    if (IsOnScrollBar(e.Location)) { return; }
                    // Drags under 10 pixels in either direction are treated as clicks, not zooms.
                    if (zoomRectangle.IsEmpty || zoomRectangle.Width < 10 || zoomRectangle.Height < 10) { return; }

                    double left = axisX.PixelPositionToValue(zoomRectangle.Left);
                    double right = axisX.PixelPositionToValue(zoomRectangle.Right);
                    // Pixel y grows downward, so the rectangle's Bottom edge maps to the lower
                    // axis value.
                    double bottom = axisY.PixelPositionToValue(zoomRectangle.Bottom);
                    double top = axisY.PixelPositionToValue(zoomRectangle.Top);

                    if (Math.Abs(left - right) < 0.001 || Math.Abs(bottom - top) < 0.001) { return; }
                    // The current view is saved only when some zoom is already active, so the
                    // unzoomed state is never pushed.
                    if (axisY.ScaleView.IsZoomed || axisX.ScaleView.IsZoomed)
                    {
                        var currentZoom = new ZoomItem(axisX.ScaleView.ViewMinimum, axisY.ScaleView.ViewMinimum, axisX.ScaleView.ViewMaximum, axisY.ScaleView.ViewMaximum);
                        _zoomStack.Push(currentZoom);
                    }
                    AdjustAxisValues(ref left, ref right);
                    axisX.ScaleView.Zoom(left, right);
                    AdjustAxisValues(ref bottom, ref top);
                    axisY.ScaleView.Zoom(bottom, top);
                    FireZoomUpdate();
                }
            }
            catch (Exception ex)
            {
                // Any failure while zooming resets both axes, so no half-applied zoom stays on
                // screen.
                axisX.ScaleView.ZoomReset();
                axisY.ScaleView.ZoomReset();
                MessageBox.Show(this, ex.Message);
                FireZoomUpdate();
            }
        }

        private void _chart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UnZoom(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        private void _chart_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lets the chart redraw pending changes once, then suspends again. Because the designer
        /// starts the timer enabled, the first tick suspends updates even if EnableRealTimeUpdates
        /// was never called.
        /// </summary>
        private void _updatesTimer_Tick(object sender, EventArgs e)
        {
            ResumeUpdates();
            SuspendUpdates();
        }
    }
}
