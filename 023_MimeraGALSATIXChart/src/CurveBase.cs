using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Base of all curves. Holds the points, their range and the link to the chart, and runs the
    /// drawing passes the chart calls through to the curve's own measure and arrange.
    /// </summary>
    public abstract class CurveBase : FrameworkElement, ICurveBase, IChartElement, IDrawingElement, IDrawingAxisElement, IDisposable
    {
        #region Fields

        /// <summary>
        /// Range of the curve's valid points; starts at the empty value of XYMinMaxValues(null).
        /// </summary>
        protected internal XYMinMaxValues CurveMinMax = new XYMinMaxValues(null);

        /// <summary>
        /// Points cut out by CutCurve, last cut on top; each cut left one NaN point at its index.
        /// </summary>
        private readonly Stack<KeyValuePair<int, List<Point>>> cutStack = new Stack<KeyValuePair<int, List<Point>>>();

        private readonly List<Point> curvePoints = new List<Point>();

        private IChartControl chart;

        private string curveName;

        private bool disposed;

        private bool isHidden;

        private bool isLegendAvailable = true;

        private bool isLegendVisible = true;

        private double xOffSet;

        private AxisUnitName xAxisUnitName;

        private double yOffSet;

        private AxisUnitName yAxisUnitName;

        private int zIndex = DrawingZIndex.DefaultZIndex;

        #endregion Fields

        #region Constructors

        protected CurveBase(string unitNameX, string unitNameY)
            : this(new AxisUnitName(unitNameX, PlacementPosition.Bottom), new AxisUnitName(unitNameY, PlacementPosition.Left))
        {
        }

        protected CurveBase(AxisUnitName unitNameX, AxisUnitName unitNameY)
        {
            xAxisUnitName = unitNameX;
            yAxisUnitName = unitNameY;
            Children = new VisualCollection(this);
            DpiConvertedSegments = new List<IList<Point>>();
            IsCurveSelectedEnabled = true;
            IsHighlightedEnabled = true;
            IsCurveCanBeCut = true;
            IsConsiderCurveSizeForAxisCalculation = true;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised for every curve when an axis unit name changes, so the axes can rescale.
        /// </summary>
        public static event PropertyChangedEventHandler CurvePropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the user selects the curve by a click.
        /// </summary>
        public event EventHandler<SelectedCurveEventArgs> CurveSelected;

        /// <summary>
        /// Raised when the curve is taken off the chart.
        /// </summary>
        public event EventHandler CurveRemoved;

        /// <summary>
        /// Raised after points were added or removed.
        /// </summary>
        protected event EventHandler<CollectionChangeEventArgs> PointCollectionChanged;

        #endregion Events

        #region ICurveBase

        public double XOffSet
        {
            get { return xOffSet; }
            set
            {
                if (xOffSet == value)
                {
                    return;
                }

                double changedValue = value - xOffSet;
                xOffSet = value;
                XOffsetChanged(changedValue);
            }
        }

        public double YOffSet
        {
            get { return yOffSet; }
            set
            {
                if (yOffSet == value)
                {
                    return;
                }

                double changedValue = value - yOffSet;
                yOffSet = value;
                YOffsetChanged(changedValue);
            }
        }

        public AxisUnitName XAxisUnitName
        {
            get { return xAxisUnitName; }
            set
            {
                xAxisUnitName = value;
                OnCurvePropertyChanged("XAxisUnitNameUpdated");
            }
        }

        public AxisUnitName YAxisUnitName
        {
            get { return yAxisUnitName; }
            set
            {
                yAxisUnitName = value;
                OnCurvePropertyChanged("YAxisUnitNameUpdated");
            }
        }

        public bool IsLegendAvailable
        {
            get { return isLegendAvailable; }
            set
            {
                isLegendAvailable = value;
                Legend?.UpdateLegend();
            }
        }

        public bool IsSelectionEnabled
        {
            get { return IsCurveSelectedEnabled; }
            set { IsCurveSelectedEnabled = value; }
        }

        public double MinimumHighlightDelay { get; set; }

        public bool IsConsiderCurveSizeForAxisCalculation { get; set; }

        public bool IsHighlightingEnabled
        {
            get { return IsHighlightedEnabled; }
            set { IsHighlightedEnabled = value; }
        }

        /// <summary>
        /// Only changes while selection is enabled; the legend item follows the curve.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return IsCurveSelected; }
            set
            {
                if (IsCurveSelected == value || !IsCurveSelectedEnabled)
                {
                    return;
                }

                IsCurveSelected = value;
                SelectionCurveChanged(value);
                if (Legend != null)
                {
                    Legend.IsSelected = value;
                }
            }
        }

        /// <summary>
        /// Only changes while highlighting is enabled; the legend item follows the curve.
        /// </summary>
        public virtual bool IsHiglighted
        {
            get { return IsHighlighted; }
            set
            {
                if (IsHighlighted == value || !IsHighlightedEnabled)
                {
                    return;
                }

                IsHighlighted = value;
                HighlightCurveChanged(value);
                if (Legend != null)
                {
                    Legend.IsHighlighted = value;
                }
            }
        }

        public bool IsLegendVisible
        {
            get { return isLegendVisible; }
            set
            {
                isLegendVisible = value;
                if (Legend != null)
                {
                    Legend.Visibility = value;
                }
            }
        }

        public int PointsCount
        {
            get { return CurvePoints.Count; }
        }

        public string XUnit
        {
            get { return XAxisUnitName.UnitName; }
        }

        public string YUnit
        {
            get { return YAxisUnitName.UnitName; }
        }

        public string CategoryX
        {
            get { return XAxisUnitName.CategoryName; }
        }

        public string CategoryY
        {
            get { return YAxisUnitName.CategoryName; }
        }

        public string CurveName
        {
            get { return curveName; }
            set
            {
                curveName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurveName"));
            }
        }

        public bool IsCurveCanBeCut { get; set; }

        public bool AntiAliasing { get; set; }

        public Dictionary<string, string> CurveMetadata { get; set; }

        /// <summary>
        /// Applies the hidden look at once; the chart is redrawn by the caller.
        /// </summary>
        public bool IsHidden
        {
            get { return isHidden; }
            set
            {
                if (isHidden == value)
                {
                    return;
                }

                isHidden = value;
                ApplyHiddenTemplate();
            }
        }

        /// <summary>
        /// The stored points, offsets included.
        /// </summary>
        public List<Point> CurvePoints
        {
            get { return curvePoints; }
        }

        public void OnCurveSelected(SelectedCurveEventArgs e)
        {
            CurveSelected?.Invoke(this, e);
        }

        public IList<Point> GetPoints()
        {
            lock (CurvePoints)
            {
                return new List<Point>(CurvePoints);
            }
        }

        public Point GetPoint(int index)
        {
            return CurvePoints[index];
        }

        /// <summary>
        /// Cuts out the points from startIndex to endIndex (either order) and leaves a gap, so the
        /// curve is drawn as two. UndoCut puts them back.
        /// </summary>
        public bool CutCurve(int startIndex, int endIndex)
        {
            int first = Math.Min(startIndex, endIndex);
            int last = Math.Max(startIndex, endIndex);
            lock (CurvePoints)
            {
                if (!IsCurveCanBeCut || first < 0 || last >= CurvePoints.Count)
                {
                    return false;
                }

                List<Point> removed = CurvePoints.GetRange(first, last - first + 1);
                CurvePoints.RemoveRange(first, removed.Count);
                CurvePoints.Insert(first, new Point(double.NaN, double.NaN));
                cutStack.Push(new KeyValuePair<int, List<Point>>(first, removed));
            }

            UpdateCurveMinMax();
            return true;
        }

        /// <summary>
        /// Cuts out the points whose X lies between the two values (either order).
        /// </summary>
        public bool CutCurve(double startXValue, double endXValue)
        {
            double minX = Math.Min(startXValue, endXValue);
            double maxX = Math.Max(startXValue, endXValue);
            int first;
            int last;
            lock (CurvePoints)
            {
                first = CurvePoints.FindIndex(pt => pt.X >= minX && pt.X <= maxX);
                last = CurvePoints.FindLastIndex(pt => pt.X >= minX && pt.X <= maxX);
            }

            return first >= 0 && CutCurve(first, last);
        }

        /// <summary>
        /// The points without the cut gaps and without NaN points.
        /// </summary>
        public List<Point> GetCurveValidPoints()
        {
            lock (CurvePoints)
            {
                return CurvePoints.Where(pt => !double.IsNaN(pt.X) && !double.IsNaN(pt.Y)).ToList();
            }
        }

        /// <summary>
        /// The points as they were before any cut.
        /// </summary>
        public List<Point> GetCurveAllPoints()
        {
            lock (CurvePoints)
            {
                var allPoints = new List<Point>(CurvePoints);
                foreach (var cut in cutStack)
                {
                    if (!IsCutGap(allPoints, cut.Key))
                    {
                        break;
                    }

                    allPoints.RemoveAt(cut.Key);
                    allPoints.InsertRange(cut.Key, cut.Value);
                }

                return allPoints;
            }
        }

        /// <summary>
        /// Puts back the points of the last cut. A cut whose gap is gone (the points were changed
        /// since) cannot be undone, and the cut history is dropped.
        /// </summary>
        public bool UndoCut()
        {
            lock (CurvePoints)
            {
                if (cutStack.Count == 0)
                {
                    return false;
                }

                var cut = cutStack.Pop();
                if (!IsCutGap(CurvePoints, cut.Key))
                {
                    cutStack.Clear();
                    return false;
                }

                CurvePoints.RemoveAt(cut.Key);
                CurvePoints.InsertRange(cut.Key, cut.Value);
            }

            UpdateCurveMinMax();
            return true;
        }

        /// <summary>
        /// Drops the cut-out points for good; the gaps stay and UndoCut has nothing left to undo.
        /// </summary>
        public bool DeleteAllInvalidPoints()
        {
            lock (CurvePoints)
            {
                bool anyCut = cutStack.Count > 0;
                cutStack.Clear();
                return anyCut;
            }
        }

        public virtual void AddPoint(IList<Point> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            var newPoints = points.Select(point => new Point(point.X + XOffSet, point.Y + YOffSet)).ToList();
            lock (CurvePoints)
            {
                CurvePoints.AddRange(newPoints);
            }

            IsSegmentPresent = UpdateCurveMinMax(newPoints) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        public virtual void AddPoint(Point pt)
        {
            var newPoint = new Point(pt.X + XOffSet, pt.Y + YOffSet);
            lock (CurvePoints)
            {
                CurvePoints.Add(newPoint);
            }

            IsSegmentPresent = UpdateCurveMinMax(newPoint) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        public virtual void RemovePoint(Point pt)
        {
            RemovePoint(new List<Point> { pt });
        }

        public virtual void RemovePointAt(int index)
        {
            lock (CurvePoints)
            {
                CurvePoints.RemoveAt(index);
            }

            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        public virtual void RemovePoint(IList<Point> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            lock (CurvePoints)
            {
                foreach (var point in points)
                {
                    CurvePoints.Remove(new Point(point.X + XOffSet, point.Y + YOffSet));
                }
            }

            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        public virtual void RemoveAllPoints()
        {
            lock (CurvePoints)
            {
                CurvePoints.Clear();
                cutStack.Clear();
            }

            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        /// <summary>
        /// Converts a position on the front canvas to the values of the curve's axes.
        /// </summary>
        public Point GetRealPointValueForCurve(Point pt)
        {
            return DrawingHandler.ChartAxesController.ConvertDPIToRealValue(XAxisUnitName, YAxisUnitName, pt);
        }

        #endregion ICurveBase

        #region IChartElement

        public IChartControl Chart
        {
            get { return chart; }
        }

        /// <summary>
        /// Puts the curve on the chart's front canvas and gives it a legend item.
        /// </summary>
        public void OnChartAttached(IChartControl chartControl)
        {
            if (chartControl == null)
            {
                throw new ArgumentNullException("chartControl");
            }

            var handler = chartControl.DrawingHandler as IUIDrawingHandlerInternal;
            var internalChart = chartControl as IChartControlInternal;
            if (handler == null || internalChart == null)
            {
                throw new InvalidCastException("IChartControl does not contain ChartControl");
            }

            chart = chartControl;
            DrawingHandler = handler;
            ChartInternal = internalChart;
            ChartInternal.ChartFrontCanvas.Children.Add(this);
            DrawingHandler.SuspendUpdate += OnSuspendUpdate;

            if (Legend == null)
            {
                Legend = new DefaultLegendItem(this);
            }

            (Legend as IChartElement)?.OnChartAttached(chart);
            OnCurveAttached();
        }

        public void OnChartDetaching()
        {
            if (chart == null)
            {
                return;
            }

            OnCurveDetaching();
            (Legend as IChartElement)?.OnChartDetaching();
            Legend = null;
            DrawingHandler.SuspendUpdate -= OnSuspendUpdate;
            ChartInternal.ChartFrontCanvas.Children.Remove(this);
            Children.Clear();
            chart = null;
            DrawingHandler = null;
            ChartInternal = null;
            CurveRemoved?.Invoke(this, EventArgs.Empty);
        }

        #endregion IChartElement

        #region IDrawingElement

        public int ZIndex
        {
            get { return zIndex; }
            set
            {
                // Values outside the allowed range are ignored.
                if (value >= DrawingZIndex.MinimumZindex && value <= DrawingZIndex.UserMaximumZIndex)
                {
                    zIndex = value;
                }
            }
        }

        public void MeasurePass()
        {
            // A full pass makes a redraw asked for during the suspended update needless.
            RedrawPending = false;
            MeasurePassForCurve();
        }

        public void ArrangePass()
        {
            ArrangePassForCurve();
        }

        public bool IsUpdateRequired()
        {
            return IsUpdateRequiredForCurve();
        }

        public bool IsCurveInDrawableRegion()
        {
            return IsCurveInDrawingRegion();
        }

        public void ClearDrawing()
        {
            Children.Clear();
        }

        #endregion IDrawingElement

        #region IDrawingAxisElement

        public bool CanUpdateAxisMinMax { get; set; }

        public XYMinMaxValues GetMinMax(bool considerGeometrySize)
        {
            return GetMinMaxForCurve(considerGeometrySize);
        }

        #endregion IDrawingAxisElement

        #region Properties

        /// <summary>
        /// The legend item showing this curve; made when the curve is attached.
        /// </summary>
        public ILegendItem Legend { get; internal set; }

        /// <summary>
        /// Width added around the line for hit-testing; 0 adds none.
        /// </summary>
        public double HitArea { get; set; }

        /// <summary>
        /// Whether points that fall on the same device position are drawn once.
        /// </summary>
        public bool IsPointReductionEnabled { get; set; }

        /// <summary>
        /// Set when the curve was deselected by the click now being handled, so that click does
        /// not select it again.
        /// </summary>
        internal bool IsJustNowNotSelected { get; set; }

        internal PlacementPosition XAxisPosition
        {
            get { return XAxisUnitName.PlacementPosition; }
        }

        internal PlacementPosition YAxisPosition
        {
            get { return YAxisUnitName.PlacementPosition; }
        }

        protected IChartControl ChartControl
        {
            get { return chart; }
        }

        internal IChartControlInternal ChartInternal { get; private set; }

        internal IUIDrawingHandlerInternal DrawingHandler { get; private set; }

        protected AxesController AxesController
        {
            get { return DrawingHandler?.ChartAxesController; }
        }

        protected VisualCollection Children { get; private set; }

        /// <summary>
        /// Device points of the segments found by the measure pass, drawn by the arrange pass.
        /// </summary>
        protected IList<IList<Point>> DpiConvertedSegments { get; private set; }

        /// <summary>
        /// Point count at the last measure pass; later points are drawn incrementally.
        /// </summary>
        protected int LastMeasurePassCounter { get; set; }

        /// <summary>
        /// Whether the points hold NaN gaps, so the line is drawn in segments.
        /// </summary>
        protected bool IsSegmentPresent { get; set; }

        /// <summary>
        /// True while the chart lays out; the arrange pass clears it.
        /// </summary>
        protected bool SuspendUpdate { get; set; }

        /// <summary>
        /// A redraw was asked for while updates were suspended.
        /// </summary>
        protected bool RedrawPending { get; set; }

        protected bool IsAddedInZoomState { get; set; }

        protected bool IsCurveSelected { get; set; }

        protected bool IsCurveSelectedEnabled { get; set; }

        protected bool IsHighlighted { get; set; }

        protected bool IsHighlightedEnabled { get; set; }

        /// <summary>
        /// Size of the drawing area of a legend item.
        /// </summary>
        protected Size LegendGraphicsSize
        {
            get { return new Size(20, 12); }
        }

        protected override int VisualChildrenCount
        {
            get { return Children.Count; }
        }

        #endregion Properties

        #region Methods

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= Children.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return Children[index];
        }

        protected AxisInformation GetXAxis()
        {
            return DrawingHandler.ChartAxesController.GetXAxisInformation(XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);
        }

        protected AxisInformation GetYAxis()
        {
            return DrawingHandler.ChartAxesController.GetYAxisInformation(YAxisUnitName.UnitName, YAxisUnitName.PlacementPosition);
        }

        /// <summary>
        /// Redraws this curve alone; while the chart lays out, the redraw is kept pending.
        /// </summary>
        protected void Redraw()
        {
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }

            if (SuspendUpdate)
            {
                RedrawPending = true;
                return;
            }

            RedrawPending = false;
            if (IsCurveInDrawingRegion())
            {
                MeasurePassForCurve();
                ArrangePassForCurve();
            }
            else
            {
                Children.Clear();
            }
        }

        /// <summary>
        /// Redraws the curve as the chart asks.
        /// </summary>
        public virtual void RedrawCurves()
        {
            Redraw();
        }

        protected void UpdateLegendDrawing()
        {
            Legend?.UpdateLegend();
        }

        protected void RaisePointCollectionChanged(CollectionChangeEventArgs e)
        {
            PointCollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Recomputes the range from all points and whether they hold NaN gaps.
        /// </summary>
        protected void UpdateCurveMinMax()
        {
            var minMax = new XYMinMaxValues(null);
            bool segmentPresent = false;
            lock (CurvePoints)
            {
                foreach (var pt in CurvePoints)
                {
                    segmentPresent = !minMax.UpdateWithNewPoint(pt) || segmentPresent;
                }
            }

            CurveMinMax = minMax;
            IsSegmentPresent = segmentPresent;
        }

        /// <summary>
        /// Widens the range by the point. Returns true for a NaN point, which starts a new segment.
        /// </summary>
        protected bool UpdateCurveMinMax(Point point)
        {
            return !CurveMinMax.UpdateWithNewPoint(point);
        }

        /// <summary>
        /// Widens the range by the points. Returns true when one of them is NaN.
        /// </summary>
        protected bool UpdateCurveMinMax(IEnumerable<Point> points)
        {
            bool segmentPresent = false;
            foreach (var pt in points)
            {
                segmentPresent = !CurveMinMax.UpdateWithNewPoint(pt) || segmentPresent;
            }

            return segmentPresent;
        }

        /// <summary>
        /// The curve range, first recomputed from the points when it is still empty but points
        /// exist.
        /// </summary>
        protected XYMinMaxValues GetValidCurveMinMaxValue()
        {
            if (CurveMinMax == new XYMinMaxValues(null) && CurvePoints.Count > 0)
            {
                UpdateCurveMinMax();
            }

            return CurveMinMax;
        }

        /// <summary>
        /// Handles a click on the curve: toggles the selection while selection is enabled and
        /// tells listeners of a new selection.
        /// </summary>
        protected void OnCurveClicked(CurveSelectionChangedEventArgs e)
        {
            if (e == null || !IsSelectionEnabled)
            {
                return;
            }

            if (!IsSelected)
            {
                if (!IsJustNowNotSelected)
                {
                    IsSelected = true;
                    OnCurveSelected(new SelectedCurveEventArgs(this, e.ClickedPosition, e.IsValidClickPosition));
                }
            }
            else
            {
                IsSelected = false;
            }

            IsJustNowNotSelected = false;
        }

        /// <summary>
        /// Gives the curve's axes as many zoom levels as the chart has, so a curve added while
        /// zoomed can be zoomed out with the others.
        /// </summary>
        protected void UpdateNewAxisZoomStack()
        {
            int zoomLevel = AxesController.GetAxesZoomLevel();
            foreach (var axis in new[] { GetXAxis(), GetYAxis() })
            {
                while (axis.ZoomStack.Count < zoomLevel)
                {
                    axis.ZoomStack.Push(axis.GetAxisMinMax());
                    axis.ZoomMode = true;
                }
            }
        }

        /// <summary>
        /// Moves all points by the change of XOffSet and redraws.
        /// </summary>
        protected virtual void XOffsetChanged(double changedValue)
        {
            MovePoints(new Vector(changedValue, 0), true);
        }

        /// <summary>
        /// Moves all points by the change of YOffSet and redraws.
        /// </summary>
        protected virtual void YOffsetChanged(double changedValue)
        {
            MovePoints(new Vector(0, changedValue), false);
        }

        private void MovePoints(Vector change, bool isXChange)
        {
            lock (CurvePoints)
            {
                for (int index = 0; index < CurvePoints.Count; index++)
                {
                    CurvePoints[index] = CurvePoints[index] + change;
                }
            }

            UpdateCurveMinMax();
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }

            // An auto-scaled axis may change with the range, so then the whole chart is redrawn.
            if ((isXChange ? GetXAxis() : GetYAxis()).AutoScale)
            {
                AxesController.UpdateAllAxisGlobalMinMax(true);
                DrawingHandler.Redraw();
                return;
            }

            Redraw();
        }

        private static bool IsCutGap(IList<Point> points, int index)
        {
            return index < points.Count && double.IsNaN(points[index].X);
        }

        private void OnSuspendUpdate(object sender, SuspendUpdateEventArgs e)
        {
            SuspendUpdate = e.IsSuspendUpdate;
        }

        private void OnCurvePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (chart != null)
            {
                CurvePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposed)
                {
                    return;
                }

                if (disposing)
                {
                    Children.Clear();
                }

                disposed = true;
            }
        }

        #endregion Methods

        #region Curve specific

        /// <summary>Gets the style the curve is drawn with now.</summary>
        internal abstract IElementStyle CurrentCurveStyle { get; }

        internal abstract List<DrawingVisual> GetLegendGraphics();

        internal abstract void ApplySelectionTemplate();

        internal abstract void ApplyUnselectionTemplate();

        internal abstract void ApplyHiddenTemplate();

        internal abstract void SelectionCurveChanged(bool isSelected);

        internal abstract void HighlightCurveChanged(bool isHighlighted);

        protected abstract void OnCurveAttached();

        protected abstract void OnCurveDetaching();

        protected abstract void MeasurePassForCurve();

        protected abstract void ArrangePassForCurve();

        protected abstract bool IsUpdateRequiredForCurve();

        protected abstract bool IsCurveInDrawingRegion();

        protected abstract XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize);

        #endregion Curve specific
    }
}
