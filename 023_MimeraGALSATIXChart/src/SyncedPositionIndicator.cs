using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Represents a Position Indicator that is synced to curve(s).
    /// </summary>
    public class SyncedPositionIndicator : PositionIndicator
    {
        #region Fields
        /// <summary>
        /// Dictionary of curves and their corresponding positions they are sycned with.
        /// </summary>
        private Dictionary<ICurveBase, Point> attachedCurves;

        /// <summary>
        /// Flag to represent whether the indicator is within bounds
        /// </summary>
        private bool isWithinBounds = true;

        #endregion
        #region Constructors
        /// <summary>
        /// Parameterized constructor for generic synced position indicator
        /// </summary>
        /// <param name="indicatorStyles"> style provided </param>
        /// <param name="unitX"> X axis unit name provided </param>
        /// <param name="unitY"> Y axis unit name provided </param>
        public SyncedPositionIndicator(IEnumerable<PositionIndicatorStyle> indicatorStyles, string unitX, string unitY)
            : base(indicatorStyles, unitX, unitY)
        {
            // Unit names are placed fixed at the bottom (X) and left (Y) placements.
            xAxisUnitName = new AxisUnitName(unitX, PlacementPosition.Bottom);
            yAxisUnitName = new AxisUnitName(unitY, PlacementPosition.Left);
            this.attachedCurves = new Dictionary<ICurveBase, Point>();
            Focusable = false;
            this.isWithinBounds = true;
            // The indicator does not take hit tests or focus, so mouse input goes to the canvas
            // underneath.
            this.ZIndex = int.MinValue + 1; //To allow position indicators to be on top of everything.
            IsHitTestVisible = false;
            CommonConstructorIntialization(indicatorStyles);
        }

        /// <summary>
        /// Initialises a new instance of SyncedPositionIndicator
        /// </summary>
        /// <param name="indicatorStyles">style to be passed</param>
        /// <param name="unitX">X axis unit name</param>
        /// <param name="unitY">Y axis unit name</param>
        public SyncedPositionIndicator(IEnumerable<PositionIndicatorStyle> indicatorStyles, AxisUnitName unitX, AxisUnitName unitY)
            : base(indicatorStyles, unitX, unitY)
        {
            xAxisUnitName = new AxisUnitName(unitX);
            yAxisUnitName = new AxisUnitName(unitY);
            this.isWithinBounds = true;
            this.attachedCurves = new Dictionary<ICurveBase, Point>();
            CommonConstructorIntialization(indicatorStyles);
        }         
        #endregion  
      
        #region Properties
        /// <summary>
        /// Gets the curves attached to this position indicator
        /// </summary>
        public Dictionary<ICurveBase, Point> AttachedCurves
        {
            get { return attachedCurves; }
        }

        /// <summary>
        /// Gets the value of within Bounds flag
        /// </summary>
        public bool IsWithinBounds
        {
            get { return isWithinBounds; }
        }

        /// <summary>
        /// Determines whether to use attached curve's axis for position indicator, instead of the current axis the curve is in.
        /// </summary>
        public override bool AttachToCurveAxis { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Handles Mouse Move.
        /// </summary>
        /// <param name="sender">object that raised the event</param>
        /// <param name="e">event arguments</param>
        protected override void PositionIndicatorMouseMove(object sender, MouseEventArgs e)
        {
            if (chartInternal != null && DrawingHandler != null) {
                Point pt = e.GetPosition(chartInternal.ChartFrontCanvas);
                if (CanDrag) {
                    // The position snaps to the nearest valid point before drawing, so the
                    // indicator never leaves its allowed range.
                    currentLocation = ((IDragableElement)this).GetNextValidPoint(pt);
                    UpdatePositionIndicator(currentLocation);
                }//else no drag
            }
        }

        /// <summary>
        /// Handles mouse enter while entering the chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnterChart(object sender, MouseEventArgs e)
        {
            IsHighlighted = false;
            canHighlight = false;
            IsSelected = false;
            isWithinBounds = true;
            // The indicator jumps to the entry point right away instead of waiting for the first
            // move.
            MoveToPoint(e.GetPosition(chartInternal.ChartFrontCanvas));
        }

        /// <summary>
        /// Reset properties while leaving the Position Indicator
        /// </summary>
        /// <param name="sender">reference to sender</param>
        /// <param name="e">reference to MouseEventArgs instance</param>
        private void PositionIndicatorMouseLeave(object sender, MouseEventArgs e)
        {
            IsSelected = false;
            canHighlight = false;
            // Highlight is cleared only when the mouse is directly over the indicator itself.
            if (IsMouseDirectlyOver) {//To cover when mouse leaves the Curve and moves over the Position Indicator
                IsHighlighted = false;
            }
            // Visuals are removed on leave, so nothing is shown while the mouse is outside the
            // chart.
            children.Clear();
            isWithinBounds = false;
        }
      
        /// <summary>
        /// Handles Mouse Left button Down implementation specific
        /// </summary>
        /// <param name="sender">object that raised the event</param>
        /// <param name="e">event arguments</param>
        protected override void PositionIndicatorMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The indicator is hidden while the left button is held, which keeps it out of the way
            // of drag or zoom actions; button up shows it again.
            Visibility = Visibility.Hidden;
            isWithinBounds = false;
        }

        /// <summary>
        /// Handles Mouse Left buttona release implementation specific
        /// </summary>
        /// <param name="sender">object that raised the event</param>
        /// <param name="e">event arguments</param>
        protected override void PositionIndicatorMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Visibility = Visibility.Visible;
            isWithinBounds = true;
        }

        /// <summary>
        /// Associates a curve to this position indicator.
        /// </summary>
        /// <param name="curve"> Curve that needs to be associated </param>
        /// <returns> TRUE on success else FALSE </returns>
        public override bool AttachCurve(ICurveBase curve)
        {
            bool attachSuccessful = false;

            // Duplicate curves are rejected; a new curve starts at the current location until the
            // next update fills in its value.
            if (curve != null && attachedCurves != null && !attachedCurves.ContainsKey(curve))
            {
                attachedCurves.Add(curve, CurrentLocation);
                attachSuccessful = true;
            }

            return attachSuccessful;
        }

        /// <summary>
        /// Removes a synced curve from this position indicator.
        /// </summary>
        /// <param name="curve"> Curve that needs to be removed </param>
        /// <returns> TRUE else FALSE </returns>
        public override bool DettachCurve(ICurveBase curve)
        {
            bool detachSuccessful = false;

            if (curve != null && attachedCurves != null && attachedCurves.Count > 0 && attachedCurves.ContainsKey(curve))
            {
                attachedCurves.Remove(curve);
                detachSuccessful = true;
            }

            return detachSuccessful;
        }

        /// <summary>
        /// Update position of the position indicator
        /// </summary>
        /// <param name="pt"> position to be updated with </param>
        protected override void UpdatePositionIndicator(Point? pt)
        {
            // With no curves attached, or a null point, the visuals are cleared and the position
            // change is still raised.
            if (pt != null && attachedCurves != null && attachedCurves.Count > 0)
            {
                lock (attachedCurves)
                {
                    // The location is stored before the handler check, so it updates even when
                    // nothing can be drawn.
                    CurrentLocation = pt.Value;
                    if (DrawingHandler != null)
                    {
                        children.Clear();                       
                        for (int i = 0; i < attachedCurves.Count; i++)
                        {
                            // ElementAt walks the key collection on each pass, so this loop costs
                            // quadratic time in the number of curves.
                            ICurveBase curve = attachedCurves.Keys.ElementAt(i);
                            AxisUnitName xAxisUnitName = this.xAxisUnitName;
                            AxisUnitName yAxisUnitName = this.yAxisUnitName;
                            CurveBase curveBase = curve as CurveBase;
                            // When set, each curve is drawn against its own axes and not against
                            // the indicator's axes.
                            if (AttachToCurveAxis)
                            {
                                xAxisUnitName = curve.XAxisUnitName;
                                yAxisUnitName = curve.YAxisUnitName;
                            }
                            AxisInformation xInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);

                            // Curves whose X range does not hold the point get no marker and keep
                            // their last stored value.
                            if (pt.Value.X >= curveBase.CurveMinMax.MinimumXValue
                                && pt.Value.X <= curveBase.CurveMinMax.MaximumXValue)
                            {

                                double yValue = FindYValue(curve, pt.Value.X);
                                AxisInformation yInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
                                Point newPt = new Point()
                                {
                                    X = xInfo.ConvertToDpiValue(pt.Value.X, xAxisUnitName.CategoryName),
                                    Y = yInfo.ConvertToDpiValue(yValue, yAxisUnitName.CategoryName)
                                };

                                // The stored value is kept in data units, while the drawing uses
                                // the DPI-converted point.
                                attachedCurves[curve] = new Point(pt.Value.X, yValue);
                                IEnumerable<System.Windows.Media.DrawingVisual> visuals = PositionIndicatorGeometryCreator.GetCombinedGeometry(positionIndicatorStyles, newPt, Pen, HitArea, 0d);
                                foreach (System.Windows.Media.DrawingVisual visual in visuals)
                                {
                                    AddVisual(visual);
                                }
                            }
                        }
                        // The indicator counts as in bounds only when at least one curve produced
                        // a marker.
                        isWithinBounds = children.Count > 0;
                    }
                    else
                    {
                        // Without a drawing handler the method returns here and no
                        // position-changed event is raised.
                        return;
                    }
                }
            }
            else
            {
                children.Clear();
            }
            OnPositionChanged(new PositionIndicatorEventArgs(pt));
        }
        #endregion//Methods

        #region Interface members

        /// <summary>
        /// Gets the next valid pt
        /// </summary>
        /// <param name="newLocation"> new point to lock onto </param>
        /// <returns> updated next point </returns>
        protected override Point GetNextValidPoint(Point newLocation)
        {
            return ((IDragableElement)this).GetNextValidPoint(newLocation);
        }

        /// <summary>
        /// Intialize and Create all the chart controls
        /// </summary>
        /// <param name="chartControl">ChartControl Instance</param>
        public override void OnChartAttached(IChartControl chartControl)
        {
            ChartObject = chartControl;
            chartInternal = ChartObject as IChartControlInternal;
            DrawingHandler = ChartObject.DrawingHandler as IUIDrawingHandlerInternal;
            // Both casts must succeed: the canvas and the axis conversions come only from the
            // internal interfaces.
            if (DrawingHandler == null || chartInternal == null)
            {
                throw new System.InvalidCastException("IChartControl does not contain ChartControl");
            }//else just continue
            // Handlers are hooked on the front canvas, not on the indicator, since the indicator
            // ignores hit tests.
            chartInternal.ChartFrontCanvas.Children.Add(this);
            chartInternal.ChartFrontCanvas.MouseEnter += OnMouseEnterChart;
            chartInternal.ChartFrontCanvas.MouseLeave += PositionIndicatorMouseLeave;
            chartInternal.ChartFrontCanvas.MouseMove += PositionIndicatorMouseMove;
            chartInternal.ChartFrontCanvas.PreviewMouseLeftButtonDown += PositionIndicatorMouseLeftButtonDown;
            chartInternal.ChartFrontCanvas.PreviewMouseLeftButtonUp += PositionIndicatorMouseLeftButtonUp;
            if (AttachToActiveCurve)
            {
                ActiveCurveIntialization();
            }//else no need to attach to active curve
        }

        /// <summary>
        /// Detach all the events from the chart control
        /// </summary>
        public override void OnChartDetaching()
        {
            if (this.chartInternal != null)
            {
                this.chartInternal.ChartFrontCanvas.Children.Remove(this);
                this.chartInternal.ChartFrontCanvas.MouseEnter -= OnMouseEnterChart;
                this.chartInternal.ChartFrontCanvas.MouseLeave -= PositionIndicatorMouseLeave;
                this.chartInternal.ChartFrontCanvas.MouseMove -= PositionIndicatorMouseMove;
                this.chartInternal.ChartFrontCanvas.PreviewMouseLeftButtonDown -= PositionIndicatorMouseLeftButtonDown;
                this.chartInternal.ChartFrontCanvas.PreviewMouseLeftButtonUp -= PositionIndicatorMouseLeftButtonUp;
                this.MouseLeftButtonDown -= PositionIndicatorMouseLeftButtonDown;
                this.MouseMove -= PositionIndicatorMouseMove;
                this.MouseLeftButtonUp -= PositionIndicatorMouseLeftButtonUp;
                // Attached curves are dropped, so reattaching to a chart starts with none.
                attachedCurves.Clear();
                ChartObject = null;
                DrawingHandler = null;
            }
        }
        #endregion //Interface members

        /// <summary>
        /// Get y-point based on the current axis position.
        /// </summary>
        /// <param name="curve"> curve to draw on </param>
        /// <param name="x"> x position to search </param>
        /// <returns> y position for that x </returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private double FindYValue(ICurveBase curve, double x)
        {
            double yVal = 0;
            if (curve != null && curve.CurvePoints.Count > 0)
            {
                // Last sample at or below x and first sample above it bracket x; when one side is
                // missing it falls back to a default point at (0,0).
                Point lastPoint = curve.CurvePoints.LastOrDefault(pt => pt.X <= x);
                Point firstPoint = curve.CurvePoints.FirstOrDefault(pt => pt.X > x);
                // Linear interpolation: samples (2,10) and (4,20) give slope 5, so x = 3 yields
                // 15. When the two X values match, the Y value is used as the slope.
                double slope = (firstPoint.X != lastPoint.X) ? (firstPoint.Y - lastPoint.Y) / (firstPoint.X - lastPoint.X) : lastPoint.Y; // For First and Last point
                yVal = (slope * (x - lastPoint.X)) + lastPoint.Y; // y = slope*(x-x1) + y1.                
            }
            return yVal;
        }
    }//Class
}//NameSpace
