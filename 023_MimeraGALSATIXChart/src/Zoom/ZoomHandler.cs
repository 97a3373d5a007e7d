namespace Mimera.GALSATIX.Chart.Zoom
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// This class helps in providing basic functionality to zoom in and zoom out a chart
    /// </summary>
    internal class ZoomHandler : IChartElement
    {
        #region Global data declaration

        /// <summary>
        /// This variable holds the cursor location with respect to the chart control
        /// </summary>
        internal Point CursorLocationChart;

        /// <summary>
        /// This variable holds the cursor location with respect to the front canvas
        /// </summary>
        internal Point CursorLocationFrontCanvas;

        /// <summary>
        /// This variable holds a zoom square that appears in Front Canvas
        /// </summary>
        private Rectangle frontZoomSquare;

        /// <summary>
        /// This variable holds a zoom square that appears in BackFront Canvas
        /// </summary>
        private Rectangle backZoomSquare;

        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public ZoomHandler()
        {
            // Two squares are kept, one for the front canvas and one for the base canvas, so the
            // rubber band shows on both layers; both start half transparent and only their size
            // and position change during a drag.
            FrontZoomSquare = new Rectangle { Stroke = Brushes.Black, Fill = Brushes.Silver, Opacity = 0.5 };
            BackZoomSquare = new Rectangle { Stroke = Brushes.Black, Fill = Brushes.Silver, Opacity = 0.5 };
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether to allow zooming feature by dragging on the curve canvas or not.
        /// Default value is False
        /// </summary>
        internal bool IsZoomEnabled { get; set; }

        /// <summary>
        /// Gets or sets zoom end location value
        /// </summary>
        internal Point ZoomEndPoint { get; set; }

        /// <summary>
        /// Gets or sets zoom start location value
        /// </summary>
        internal Point ZoomStartPoint { get; set; }

        internal Rectangle FrontZoomSquare
        {
            get
            {
                return this.frontZoomSquare;
            }

            set
            {
                this.frontZoomSquare = value;
            }
        }

        internal Rectangle BackZoomSquare
        {
            get
            {
                return this.backZoomSquare;
            }

            set
            {
                this.backZoomSquare = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether zoom operation has been initiated and 
        /// completion upon mouse left button up operation is pending
        /// </summary>
        internal bool IsZooming { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes zoom operation
        /// </summary>
        internal void InitializeZoomOperation()
        {
            // With zooming disabled, IsZooming stays false, so DrawZoomRect and PerformZoomIn do
            // nothing afterwards.
            if (!this.IsZoomEnabled)
            {
                return;
            }

            // Set Zoom Start and end point as Current Start point
            this.ZoomStartPoint = this.CursorLocationFrontCanvas;
            // Start and end begin equal, so a click with no drag leaves them equal and
            // PerformZoomIn rejects it.
            this.ZoomEndPoint = this.CursorLocationFrontCanvas;

            // The squares are removed again in ResetZoomRectangle, so this check keeps them from
            // being added twice when a new drag starts before the last one ended.
            if (!this.frontCanvas.Children.Contains(this.frontZoomSquare) &&
                !this.chartBaseCanvas.Children.Contains(this.backZoomSquare))
            {
                //// Add Zoom Squares only First time they are added
                Canvas.SetZIndex(this.frontZoomSquare, DrawingZIndex.ElasticSquareZindex);
                this.frontCanvas.Children.Add(this.frontZoomSquare);
                Canvas.SetZIndex(this.backZoomSquare, DrawingZIndex.ElasticSquareZindex);
                this.chartBaseCanvas.Children.Add(this.backZoomSquare);
            }

            this.IsZooming = true;
        }

        /// <summary>
        /// Resets zoom rectangle after completion of zoom operation
        /// </summary>
        /// <returns>true when zoom rectangle is reset</returns>
        internal bool ResetZoomRectangle()
        {
            // Returns false when no drag is in progress, so calling this twice is harmless.
            if (!this.IsZooming)
            {
                return false;
            }

            ((UIElement)this.chart).ReleaseMouseCapture();
            this.frontCanvas.Children.Remove(this.frontZoomSquare);
            this.chartBaseCanvas.Children.Remove(this.backZoomSquare);

            // Sizes go back to zero so the next drag does not show the previous rectangle before
            // the first mouse move.
            this.BackZoomSquare.Height = 0;
            this.BackZoomSquare.Width = 0;
            this.FrontZoomSquare.Height = 0;
            this.FrontZoomSquare.Width = 0;

            this.IsZooming = false;

            return true;
        }

        /// <summary>
        /// Draws Zoom triangle
        /// </summary>
        /// <param name="tmpLocationWrtChartControl">Temperory locations which will be set into <see cref="CursorLocationChart"/> </param>
        /// <param name="tmpLocationWrtFrontCanvas">Temperory locations which will be set into <see cref="CursorLocationFrontCanvas"/> </param>
        internal void DrawZoomRect(Point tmpLocationWrtChartControl, Point tmpLocationWrtFrontCanvas)
        {
            if (!this.IsZoomEnabled ||
                !this.IsZooming)
            {
                return;
            }

            // Width and height use absolute differences, so dragging left or up works; the
            // top-left corner is taken with Math.Min below.
            double width = Math.Abs(this.CursorLocationChart.X - tmpLocationWrtChartControl.X);
            double height = Math.Abs(this.CursorLocationChart.Y - tmpLocationWrtChartControl.Y);
            this.FrontZoomSquare.Width = width;
            this.FrontZoomSquare.Height = height;
            this.BackZoomSquare.Width = width;
            this.BackZoomSquare.Height = height;

            // The back square is placed in chart-control coordinates and the front square in
            // front-canvas coordinates, because the two canvases have different origins.
            double leftTemp = Math.Min(this.CursorLocationChart.X, tmpLocationWrtChartControl.X);
            double topTemp = Math.Min(this.CursorLocationChart.Y, tmpLocationWrtChartControl.Y);
            Canvas.SetLeft(this.BackZoomSquare, leftTemp);
            Canvas.SetTop(this.BackZoomSquare, topTemp);

            leftTemp = Math.Min(this.CursorLocationFrontCanvas.X, tmpLocationWrtFrontCanvas.X);
            topTemp = Math.Min(this.CursorLocationFrontCanvas.Y, tmpLocationWrtFrontCanvas.Y);
            Canvas.SetLeft(this.FrontZoomSquare, leftTemp);
            Canvas.SetTop(this.FrontZoomSquare, topTemp);

            // The zoom range is always stored in front-canvas coordinates, whichever canvas is
            // being drawn on.
            this.ZoomStartPoint = this.CursorLocationFrontCanvas;
            this.ZoomEndPoint = tmpLocationWrtFrontCanvas;
        }

        /// <summary>
        /// Performs zoom out by one step
        /// </summary>
        /// <returns>true when zoom is performed</returns>
        internal bool PerformZoomOut()
        {
            // Zoom out is refused while a drag rectangle is active, so the two operations never
            // overlap.
            if (!this.IsZoomEnabled || this.IsZooming)
            {
                return false;
            }

            // Only a cursor inside the front canvas, edges included, can trigger zoom out.
            if (this.CursorLocationFrontCanvas.X < 0 ||
                this.CursorLocationFrontCanvas.Y < 0 ||
                this.CursorLocationFrontCanvas.X > this.frontCanvas.ActualWidth ||
                this.CursorLocationFrontCanvas.Y > this.frontCanvas.ActualHeight)
            {
                return false;
            }

            if (!this.drawingHandler.ChartZoom.PerformZoom(ZoomType.ZoomOut))
            {
                return false;
            }

            //// redraw is required even if single zoom out is performed, because 
            //// the code may have some problems with equalstep scenario, 
            ///  plus this method is rarely used operation and no serious redrawing is required
            this.drawingHandler.Redraw();

            if (this.ChartUnZoomed != null)
            {
                this.ChartUnZoomed(this, new EventArgs());
            }

            return true;
        }

        /// <summary>
        /// Event that is fired before zooming a chart, this event can be cancelled by un-subscribe monitor
        /// </summary>
        internal event EventHandler<ZoomInEventArgs> ChartZooming;

        /// <summary>
        /// Event that is fired after zooming a chart (chart zoom is completed)
        /// </summary>
        internal event EventHandler<ZoomInEventArgs> ChartZoomed;

        /// <summary>
        /// Event that is fired after unzoom a chart (chart is reset to previous zoom level or to actual range)
        /// </summary>
        internal event EventHandler ChartUnZoomed;

        /// <summary>
        /// Event that is fired after resetting chart Axes to ActualMinMaxRange stop zooming
        /// </summary>
        internal event EventHandler ChartResetZoomCompleted;

        /// <summary>
        /// Performs zoom in by single step
        /// </summary>
        /// <returns>returns true if zoom is perfromed else returns false</returns>
        internal bool PerformZoomIn()
        {
            // Zoom in needs a drag started by InitializeZoomOperation; otherwise nothing happens.
            if (!this.IsZooming)
            {
                return false;
            }

            // The rectangle is cleared before any early return, so a rejected zoom still removes
            // it and ends the drag.
            this.ResetZoomRectangle();

            // At or above MaxZoomLevel the drag is dropped without changing the axes.
            if (!this.CanZoomFurther())
            {
                return false;
            }

            // A click without movement has no area to zoom into.
            if (this.ZoomStartPoint == this.ZoomEndPoint)
            {
                return false;
            }

            // Min and max are ordered, so dragging in any direction gives the same range; for
            // example start (200,50) and end (80,120) give X 80..200 and Y 50..120.
            var zoomInXRange = new PointMinMax(
                    Math.Min(this.ZoomStartPoint.X, this.ZoomEndPoint.X),
                    Math.Max(this.ZoomStartPoint.X, this.ZoomEndPoint.X));

            var zoomInYRange = new PointMinMax(
                    Math.Min(this.ZoomStartPoint.Y, this.ZoomEndPoint.Y),
                    Math.Max(this.ZoomStartPoint.Y, this.ZoomEndPoint.Y));

            this.drawingHandler.ChartZoom.XRange = zoomInXRange;
            this.drawingHandler.ChartZoom.YRange = zoomInYRange;

            var e = new ZoomInEventArgs(zoomInXRange, zoomInYRange);

            if (this.ChartZooming != null)
            {
                this.ChartZooming(this, e);
            }

            // A ChartZooming subscriber can set Handled to stop the axis update, but ChartZoomed
            // is still raised with the same arguments and the method still returns true.
            if (!e.Handled && this.drawingHandler.ChartZoom.PerformZoom(ZoomType.ZoomIn))
            {
                this.drawingHandler.Redraw();
            }

            // IsZooming is cleared before ChartZoomed so subscribers that query axis ranges see a
            // finished zoom.
            this.IsZooming = false; // must before eventing for any AxisRange calculation requirement

            if (this.ChartZoomed != null)
            {
                this.ChartZoomed(this, e);
            }

            return true;
        }

        /// <summary>
        /// Returns current zoom level
        /// </summary>
        /// <returns>integer, representing current zoom level</returns>
        internal int GetCurrentZoomLevel()
        {
            return this.drawingHandler.ChartAxesController.GetAxesZoomLevel();
        }

        /// <summary>
        /// Updates the Axes with new ranges
        /// </summary>
        /// <param name="xRange">x-axis range to update.</param>
        /// <param name="yRange">y-axis range to update</param>
        internal void UpdateAxes(PointMinMax xRange, PointMinMax yRange)
        {
            // The ranges are passed as screen coordinates and converted to axis values inside the
            // axes controller.
            this.drawingHandler.ChartAxesController.UpdateAxesMinMaxRangeWithNewDPIValues(xRange, yRange);
        }

        /// <summary>
        /// Performs zoom out for all axes one step, after that stack will be empty till zoom in operation is performed
        /// </summary>
        internal void UndoZoom()
        {
            this.drawingHandler.ChartAxesController.AllAxesZoomOut();
        }

        /// <summary>
        /// Clears zoom stack of all Axes and sets Axes to ActualMinMax Range
        /// </summary>
        internal void ClearZoomStack()
        {
            // ChartResetZoomCompleted is raised only after all zoom stacks are cleared.
            this.drawingHandler.ChartAxesController.ClearAllZoomStack();

            if (this.ChartResetZoomCompleted != null)
            {
                this.ChartResetZoomCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Determines whether chart can zoom further in or not
        /// </summary>
        /// <returns>true/false</returns>
        internal bool CanZoomFurther()
        {
            return this.GetCurrentZoomLevel() < this.drawingHandler.ChartZoom.MaxZoomLevel;
        }
        #endregion

        #region IDrawingGlobals Members
        /// <summary>
        /// Holds attached chart instance
        /// </summary>
        private IChartControl chart;

        /// <summary>
        /// Keeps a ref of chart control derivation and used by this class methods or properties for performing chart level functions
        /// </summary>
        private IChartControlInternal chartInternal;

        /// <summary>
        /// this variable holds a front canvas
        /// </summary>
        private Canvas frontCanvas;

        /// <summary>
        /// this variable holds base canvas layer of chart area control
        /// </summary>
        private Canvas chartBaseCanvas;

        /// <summary>
        /// this variable holds instance of a drawing handler of a chart area layer
        /// </summary>
        private IUIDrawingHandlerInternal drawingHandler;

        /// <summary>
        /// this field gets the holder of chart that holds this flyout class
        /// </summary>
        IChartControl IChartElement.Chart
        {
            get
            {
                return this.chart;
            }
        }

        /// <summary>
        /// This method will be called by attached chart when chart is loaded
        /// </summary>
        /// <param name="chartParam">Instance of chart control</param>
        void IChartElement.OnChartAttached(IChartControl chartParam)
        {
            // Zoom methods that reach the canvases or drawing handler rely on these fields, so
            // they must run after attach and before detach.
            this.chart = chartParam;

            // Internal values
            this.chartInternal = this.chart as IChartControlInternal;

            // Attaching any chart that does not also implement IChartControlInternal throws,
            // because the canvases come from that interface.
            if (this.chartInternal == null)
            {
                throw new InvalidCastException("IChartControl does not contain IChartControlInternal");
            }

            this.frontCanvas = this.chartInternal.ChartFrontCanvas;
            this.chartBaseCanvas = this.chartInternal.ChartBaseCanvas;
            this.drawingHandler = (IUIDrawingHandlerInternal)this.chart.DrawingHandler;
        }

        /// <summary>
        /// This method will be called by attached chart when it is unloaded
        /// </summary>
        void IChartElement.OnChartDetaching()
        {
            this.chart = null;

            this.drawingHandler = null;
            this.frontCanvas = null;
            this.chartBaseCanvas = null;
        }
        #endregion IDrawingGlobals Members
    }
}
