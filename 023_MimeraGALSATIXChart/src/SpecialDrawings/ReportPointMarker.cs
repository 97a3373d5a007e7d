/*
 * Draws a marker made of a polyline through a start, center and end point given in chart data
 * units. It adds two arrowheads that meet at the center point, a short vertical bar at each end,
 * and an optional label just above the center. Changes to the points or to visibility, and changes
 * to the label or line style while a chart is attached, raise the private PropertyChanged event,
 * which is exposed only through ISpecialDrawing. GetDrawing and GetMinMax use the chart and axis
 * names, so OnChartAttached and UpdateAxisInformation must run before either is called. With
 * geometry size considered, GetMinMax renders the marker to widen the axis limits so the lines and
 * label fit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.PointLabels;

namespace Mimera.GALSATIX.Chart.SpecialDrawings
{
    /// <summary>
    /// The ISpecialDrawing members are implemented explicitly, so GetDrawing, GetMinMax,
    /// UpdateAxisInformation and PropertyChanged can only be reached through an ISpecialDrawing
    /// reference.
    /// </summary>
    internal class ReportPointMarker : ISpecialDrawing, IChartElement, IDisposable
    {
        private readonly LabelStyle labelTextstyle;
        private readonly LineStyle lineStyle;
        /// <summary>
        /// Control reference.
        /// </summary>
        protected IChartControl ChartControl;
        private Point center;
        private Point end;
        private Point start;
        /// <summary>
        /// Starts false. Only the setter below reads or writes it in this class.
        /// </summary>
        private bool visibility;
        /// <summary>
        /// Both axis names stay unset until UpdateAxisInformation runs. They choose the axes for
        /// the unit-to-screen conversion in GetDrawing and the axis lookups in GetMinMax.
        /// </summary>
        private AxisUnitName xAxisUnitName;
        private AxisUnitName yAxisUnitName;
        /// <summary>
        /// True once the object has been disposed.
        /// </summary>
        protected bool Disposed;
        /// <summary>
        /// Set in OnChartAttached with an "as" cast, so it is null when the chart's handler is not
        /// an IUIDrawingHandlerInternal. GetMinMax(true) reads its reference canvas sizes.
        /// </summary>
        private IUIDrawingHandlerInternal drawingHandler;
        /// <summary>
        /// Fires when the needs to be re-drawn.
        /// </summary>
        private event EventHandler PropertyChanged;
        /// <summary>
        /// Create a ReportPointMarker,which displays arrow and text between two points
        /// </summary>
        public ReportPointMarker()
        {
            start = new Point();
            center = new Point();
            end = new Point();
            // All three points start at (0, 0). The label and the line are visible by default, and
            // the label is vertical and placed on top.
            labelTextstyle = new LabelStyle{ Visibility = true };
            lineStyle = new LineStyle { Visibility = true };
            labelTextstyle.LabelOrientation = LabelOrientationAngle.Vertical;
            labelTextstyle.LabelPlacement = LabelPlacementPosition.Top;
        }
        /// <summary>
        /// Start point.
        /// </summary>
        public Point StartPoint
        {
            get
            {
                return start;
            }
            set
            {
                // Point equality compares X and Y, so assigning an equal point raises no change
                // and causes no redraw. The center and end setters work the same way.
                if (start != value)
                {
                    start = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Center point.
        /// </summary>
        public Point CenterPoint
        {
            get
            {
                return center;
            }
            set
            {
                if (center != value)
                {
                    center = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// End point.
        /// </summary>
        public Point EndPoint
        {
            get
            {
                return end;
            }
            set
            {
                if (end != value)
                {
                    end = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Label style of ReportPointMarker
        /// </summary>
        public LabelStyle LabelStyle
        {
            get
            {
                // Returns the owned instance itself, so callers edit the style in place. Those
                // edits are forwarded as this marker's change only while a chart is attached.
                return labelTextstyle;
            }
        }
        /// <summary>
        /// Line style of ReportPointMarker
        /// </summary>
        public LineStyle LineStyle
        {
            get
            {
                return lineStyle;
            }
        }
        /// <summary>
        /// Gets or sets whether to display the ReportPointMarker .
        /// </summary>
        public bool Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Builds one visual holding all line geometry, plus a second visual for the label when the
        /// label is visible. GetMinMax(true) relies on that order and count. The three points are
        /// converted to screen units first, and everything after this works in those units.
        /// </summary>
        List<DrawingVisual> ISpecialDrawing.GetDrawing()
        {
            List<DrawingVisual> vlist = new List<DrawingVisual>();
            IList<Point> points = new List<Point>();
            points.Add(StartPoint);
            points.Add(CenterPoint);
            points.Add(EndPoint);
            // Converts in the order start, center, end, so indexes 0, 1 and 2 below mean those
            // points.
            points = ChartControl.DrawingHandler.ChartAxesController.ConvertToDPIPoints(points, xAxisUnitName, yAxisUnitName);

            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            PathGeometry pg = new PathGeometry();

            // The first figure is the open polyline start, center, end. Adding points[0] as the
            // first polyline point repeats the figure's start, which adds no visible segment.
            PathFigure ProcessingStartSegment = new PathFigure();
            PolyLineSegment pr = new PolyLineSegment();
            ProcessingStartSegment.StartPoint = points[0];
            foreach (Point p in points)
            {
                pr.Points.Add(p);
            }
            ProcessingStartSegment.IsClosed = false;
            ProcessingStartSegment.Segments.Add(pr);
            pg.Figures.Add(ProcessingStartSegment);

            // Math.Atan2(0, 1) is 0, so this is the screen direction from the start point to the
            // center point.
            double angle = Math.Atan2((points[1] - points[0]).Y, (points[1] - points[0]).X) - Math.Atan2(0, 1);
            // Each wing point lies 9.8 units from the center point, stepped back against the
            // incoming direction, with angle + 45 and angle - 45 passed to Math.Cos and Math.Sin.
            Point a = new Point(points[1].X - 9.8 * (Math.Cos(angle + 45)), points[1].Y - 9.8 * (Math.Sin(angle + 45)));
            Point b = new Point(points[1].X - 9.8 * (Math.Cos(angle - 45)), points[1].Y - 9.8 * (Math.Sin(angle - 45)));

            ProcessingStartSegment = new PathFigure();
            pr = new PolyLineSegment();

            ProcessingStartSegment.StartPoint = a;
            pr.Points.Add(a);
            pr.Points.Add(points[1]);
            pr.Points.Add(b);

            ProcessingStartSegment.IsClosed = false;
            ProcessingStartSegment.Segments.Add(pr);
            pg.Figures.Add(ProcessingStartSegment);

            //添加起点竖线

            ProcessingStartSegment = new PathFigure();
            pr = new PolyLineSegment();

            // The bar is 10 units tall, centered on the screen position of the start point. The
            // end bar below uses the same size.
            Point start_up = new Point(points[0].X, points[0].Y + 5);
            Point start_down = new Point(points[0].X, points[0].Y - 5);

            ProcessingStartSegment.StartPoint = start_up;
            pr.Points.Add(start_up);
            pr.Points.Add(start_down);

            ProcessingStartSegment.IsClosed = false;
            ProcessingStartSegment.Segments.Add(pr);
            pg.Figures.Add(ProcessingStartSegment);

            //添加终点竖线
            ProcessingStartSegment = new PathFigure();
            pr = new PolyLineSegment();

            Point end_up = new Point(points[2].X, points[2].Y + 5);
            Point end_down = new Point(points[2].X, points[2].Y - 5);

            ProcessingStartSegment.StartPoint = end_up;
            pr.Points.Add(end_up);
            pr.Points.Add(end_down);

            ProcessingStartSegment.IsClosed = false;
            ProcessingStartSegment.Segments.Add(pr);
            pg.Figures.Add(ProcessingStartSegment);

            //添加终点箭头
            angle = Math.Atan2((points[2] - points[1]).Y, (points[2] - points[1]).X) - Math.Atan2(0, 1);
            // The direction now runs from center to end, and the wings are added rather than
            // subtracted. So this arrowhead also meets at the center point, with its wings on the
            // end side.
            a = new Point(points[1].X + 9.8 * (Math.Cos(angle + 45)), points[1].Y + 9.8 * (Math.Sin(angle + 45)));
            b = new Point(points[1].X + 9.8 * (Math.Cos(angle - 45)), points[1].Y + 9.8 * (Math.Sin(angle - 45)));

            ProcessingStartSegment = new PathFigure();
            pr = new PolyLineSegment();

            ProcessingStartSegment.StartPoint = a;
            pr.Points.Add(a);
            pr.Points.Add(points[1]);
            pr.Points.Add(b);

            ProcessingStartSegment.IsClosed = false;
            ProcessingStartSegment.Segments.Add(pr);
            pg.Figures.Add(ProcessingStartSegment);

            // The pen is passed with no brush, and every figure is open, so the geometry is
            // stroked only.
            dc.DrawGeometry(null, lineStyle.Pen, pg);
            dc.Close();
            vlist.Add(dv);

            if (labelTextstyle.Visibility)
            {
                // Screen Y grows downward in WPF, so subtracting 10 places the label anchor 10
                // units above the center point.
                vlist.Add(LabelGeometry.GetGeometryVisual(labelTextstyle, new Point(points[1].X, points[1].Y - 10)));
            }

            return vlist;
        }

        /// <summary>
        /// Returns the data-unit extent of the three points, or, when considerGeometrySize is true,
        /// the current axis range widened so the rendered lines and label fit. For example, points
        /// at x = 2, 5 and 3 give an X range of 2 to 5.
        /// </summary>
        XYMinMaxValues ISpecialDrawing.GetMinMax(bool considerGeometrySize)
        {
            XYMinMaxValues returnLimits = new XYMinMaxValues
            {
                MinimumXValue = Math.Min((Math.Min(StartPoint.X, CenterPoint.X)), EndPoint.X),
                MaximumXValue = Math.Max((Math.Max(StartPoint.X, CenterPoint.X)), EndPoint.X),
                MinimumYValue = Math.Min((Math.Min(StartPoint.Y, CenterPoint.Y)), EndPoint.Y),
                MaximumYValue = Math.Max((Math.Max(StartPoint.Y, CenterPoint.Y)), EndPoint.Y),
            };

            // Without geometry size, the result is the plain extent of the points in data units.
            if (!considerGeometrySize) return returnLimits;

            XYMinMaxValues updatedLimits = new XYMinMaxValues(null);

            // When a fresh XYMinMaxValues built from null equals the point extent, the point
            // extent is returned unchanged.
            if (updatedLimits == returnLimits)
                return returnLimits;

            AxisInformation xAxisInformation = this.ChartControl.Axes.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
            AxisInformation yAxisInformation = this.ChartControl.Axes.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);

            PointMinMax xAxisMinMax = xAxisInformation.GetAxisMinMax(xAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxisInformation.GetAxisMinMax(yAxisUnitName.CategoryName);

            updatedLimits.MinimumXValue = xAxisMinMax.MinimumValue;
            updatedLimits.MaximumXValue = xAxisMinMax.MaximumValue;
            updatedLimits.MinimumYValue = yAxisMinMax.MinimumValue;
            updatedLimits.MaximumYValue = yAxisMinMax.MaximumValue;

            // These two tests check overlap on both axes. A marker wholly outside either axis
            // range returns its data extent and is not rendered for measuring.
            bool isInDrawingRegion =
              !(returnLimits.MaximumYValue < yAxisMinMax.MinimumValue || returnLimits.MinimumYValue > yAxisMinMax.MaximumValue);

            if (returnLimits.MaximumXValue < xAxisMinMax.MinimumValue ||
                returnLimits.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                isInDrawingRegion = false;
            }

            if (!isInDrawingRegion) return returnLimits;

            double minimumXPointInDpi = xAxisInformation.ConvertToDpiValue(xAxisMinMax.MinimumValue, xAxisUnitName.CategoryName);
            double maximumXPointInDpi = xAxisInformation.ConvertToDpiValue(xAxisMinMax.MaximumValue, xAxisUnitName.CategoryName);
            double minimumYPointInDpi = yAxisInformation.ConvertToDpiValue(yAxisMinMax.MinimumValue, yAxisUnitName.CategoryName);
            double maximumYPointInDpi = yAxisInformation.ConvertToDpiValue(yAxisMinMax.MaximumValue, yAxisUnitName.CategoryName);

            // The marker is drawn only to read its screen bounds. This needs the chart to be
            // attached.
            List<DrawingVisual> drawingSet = ((ISpecialDrawing)this).GetDrawing();

            // Rect.Empty has Left and Top at +Infinity, Right and Bottom at -Infinity, and
            // negative-infinite Width and Height. When there is no label, the Min and Max calls
            // below therefore fall back to the line bounds alone.
            Rect markerRect = Rect.Empty;
            DrawingGroup markerDrawingGroup = drawingSet[0].Drawing;
            if (markerDrawingGroup != null)
            {
                var drawingRect = markerDrawingGroup.Bounds;

                if (labelTextstyle.Visibility && drawingSet.Count == 2)
                {
                    DrawingGroup labelDrawingGroup = drawingSet[1].Drawing;
                    if (labelDrawingGroup != null)
                    {
                        markerRect = labelDrawingGroup.Bounds;
                    }
                }

                double paddingLeftInDpi = 0, paddingRightInDpi = 0;
                double minDrawingLimitX = Math.Min(drawingRect.Left, markerRect.Left);
                double maxDrawingLimitX = Math.Max(drawingRect.Right, markerRect.Right);

                // Padding is added only when the canvas is wider than the drawing. For example, an
                // axis minimum at x = 50 and a drawing left edge at x = 40 give a left padding of
                // 10.
                if (drawingHandler.FrontCanvasReferenceWidth > Math.Max(drawingRect.Width, markerRect.Width))
                {
                    if (minDrawingLimitX < minimumXPointInDpi)
                    {
                        paddingLeftInDpi = Math.Abs(minimumXPointInDpi - minDrawingLimitX);
                    }
                    if (maxDrawingLimitX > maximumXPointInDpi)
                    {
                        paddingRightInDpi = Math.Abs(maxDrawingLimitX - maximumXPointInDpi);
                    }
                }
                // The padding goes in low end first: left, then right.
                var xMinMax = xAxisInformation.GetUpdatedAxisMinMaxForExtraGeometrySize(paddingLeftInDpi, paddingRightInDpi, xAxisUnitName.CategoryName);

                updatedLimits.MinimumXValue = Math.Min(xMinMax.MinimumValue, updatedLimits.MinimumXValue);
                updatedLimits.MaximumXValue = Math.Max(xMinMax.MaximumValue, updatedLimits.MaximumXValue);

                double paddingTopInDpi = 0, paddingBottomInDpi = 0;
                // The X-named variables are reused here for the top and bottom screen edges.
                minDrawingLimitX = Math.Min((double)drawingRect.Top, markerRect.Top);
                maxDrawingLimitX = Math.Max(drawingRect.Bottom, markerRect.Bottom);

                if (drawingHandler.FrontCanvasReferenceHeight > Math.Max(drawingRect.Height, markerRect.Height))
                {
                    // The top edge is compared with the axis maximum because screen Y decreases as
                    // values rise. The bottom edge is compared with the axis minimum.
                    if (minDrawingLimitX < maximumYPointInDpi)
                    {
                        paddingTopInDpi = Math.Abs(maximumYPointInDpi - minDrawingLimitX);
                    }
                    if (maxDrawingLimitX > minimumYPointInDpi)
                    {
                        paddingBottomInDpi = Math.Abs(maxDrawingLimitX - minimumYPointInDpi);
                    }
                }

                // For Y, the low end is the bottom, so bottom padding is passed first and top
                // padding second.
                var yMinMax = yAxisInformation.GetUpdatedAxisMinMaxForExtraGeometrySize(paddingBottomInDpi, paddingTopInDpi, yAxisUnitName.CategoryName);
                updatedLimits.MinimumYValue = Math.Min(yMinMax.MinimumValue, updatedLimits.MinimumYValue);
                updatedLimits.MaximumYValue = Math.Max(yMinMax.MaximumValue, updatedLimits.MaximumYValue);
            }

            // Returns the axis range, widened only when needed, not the point extent. This holds
            // even when no padding was added.
            return updatedLimits;
        }

        /// <summary>
        /// Only stores the names. A host may pass nulls here on detach, after which GetDrawing and
        /// GetMinMax cannot look up axes.
        /// </summary>
        void ISpecialDrawing.UpdateAxisInformation(AxisUnitName axisXUnitName, AxisUnitName axisYUnitName)
        {
            xAxisUnitName = axisXUnitName;
            yAxisUnitName = axisYUnitName;
        }

        event EventHandler ISpecialDrawing.PropertyChanged
        {
            // Forwards subscriptions to the private event, which RaisePropertyChanged fires.
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }
        /// <summary>
        /// Gets the the instance of IChartControl attached.
        /// </summary>
        public IChartControl Chart
        {
            get { return this.ChartControl; }
        }
        /// <summary>
        /// Called when the IChartControl is attached.
        /// </summary>
        /// <param name="chart">The IChartControl attached.</param>
        public void OnChartAttached(IChartControl chart)
        {
            this.ChartControl = chart;
            drawingHandler = this.Chart.DrawingHandler as IUIDrawingHandlerInternal;
            // The style handlers are added on every attach, so each attach needs a matching
            // OnChartDetaching to avoid forwarding the same change more than once.
            labelTextstyle.PropertyChanged += MarkerPropertyChanged;
            lineStyle.PropertyChanged += MarkerPropertyChanged;
        }
        /// <summary>
        /// Called when the IChartControl is detached.
        /// </summary>
        public void OnChartDetaching()
        {
            labelTextstyle.PropertyChanged -= MarkerPropertyChanged;
            lineStyle.PropertyChanged -= MarkerPropertyChanged;

            // Clearing ChartControl makes MarkerPropertyChanged ignore later style changes. The
            // point and visibility setters still raise the event.
            this.ChartControl = null;
        }
        private void MarkerPropertyChanged(object sender, EventArgs e)
        {
            if (this.ChartControl != null)
            {
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Calls when any of the properties are changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            // The event is raised with a new empty EventArgs, and nothing is raised when there are
            // no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Disposes this marker.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Marks this marker as disposed.
        /// </summary>
        /// <param name="disposing">True if resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposing only sets the flag under a lock on this object. A second call returns
            // early, and the handlers and styles are left as they are.
            lock (this)
            {
                if (Disposed)
                    return;
                Disposed = true;
            }
        }
    }
}
