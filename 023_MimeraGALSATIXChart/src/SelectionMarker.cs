using System;
using Mimera.GALSATIX.Chart.Utility;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Class which represents selection area over a chart control.
    /// </summary>
    public class SelectionMarker : ContentControl, ISelectionMarkerInternal
    {
        /// <summary>
        /// The unit names are fixed at construction; every conversion between data values and
        /// pixels goes through these two axes.
        /// </summary>
        private readonly AxisUnitName xAxisUnitName;
        private readonly AxisUnitName yAxisUnitName;
        private IChartControl chart;
        /// <summary>
        /// Held in data units, not pixels. X and Y are the data values of the corner that is mapped
        /// to the canvas left and top.
        /// </summary>
        private Rect currentLocation;
        private SelectionMarkerStyle selectionMarkerStyle;
        private int zIndex;
        private bool disposed = false;

        /// <summary>
        /// Stays null until the marker is attached to a chart and is reset to null on detach. While
        /// it is null, setting CurrentLocation stores the value but draws nothing.
        /// </summary>
        internal IUIDrawingHandlerInternal DrawingHandler { get; set;}

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionMarker"/> class.
        /// </summary>
        /// <param name="unitX">X unit name.</param>
        /// <param name="unitY">Y unit name.</param>
        public SelectionMarker(string unitX, string unitY)
        {
            // A string unit is always placed on the bottom X axis and the left Y axis.
            this.xAxisUnitName = new AxisUnitName(unitX, PlacementPosition.Bottom);
            this.yAxisUnitName = new AxisUnitName(unitY, PlacementPosition.Left);
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionMarker"/> class.
        /// </summary>
        /// <param name="unitX">X unit name.</param>
        /// <param name="unitY">Y unit name.</param>.
        public SelectionMarker(AxisUnitName unitX, AxisUnitName unitY)
        {
            // The given names are copied into new instances, so the marker keeps its own axis
            // identity.
            this.xAxisUnitName = new AxisUnitName(unitX);
            this.yAxisUnitName = new AxisUnitName(unitY);
            CommonConstructorIntialization();
        }

        private void CommonConstructorIntialization()
        {
            // A selection marker does not widen the axis range unless a caller turns this on.
            CanUpdateAxisMinMax = false;
            selectionMarkerStyle = new SelectionMarkerStyle();
            // These 20 by 20 pixels are a placeholder size used until the first arrange pass
            // converts CurrentLocation.
            this.Height = 20d;
            this.Width = 20d;
            this.CanDrag = true;
            zIndex = DrawingZIndex.DefaultZIndex;
        }

        #region ISelectionMarker Members

        /// <summary>
        /// Gets or sets the current location.
        /// </summary>
        /// <value>The current location.</value>
        public Rect CurrentLocation
        {
            get
            {
                return currentLocation;
            }
            set
            {
                // The stored value is kept even when the marker cannot yet be drawn; the next
                // ArrangePass applies it.
                currentLocation = value;
                if (DrawingHandler == null)
                {
                    return;
                }

                this.UpdateSelectionMarker();
            }
        }

        /// <summary>
        /// Gets the selection marker style.
        /// </summary>
        /// <value>The selection marker style.</value>
        public SelectionMarkerStyle SelectionMarkerStyle
        {
            get
            {
                return selectionMarkerStyle;
            }
        }

        #endregion

        private void UpdateSelectionMarker()
        {
            if (DrawingHandler == null)
            {
                return;
            }
            // Without a category name the axis conversion cannot run, so the marker keeps its last
            // pixel geometry.
            if (this.xAxisUnitName.CategoryName == null ||
                this.yAxisUnitName.CategoryName == null)
            {
                return;
            }

            var xAxisInformation = DrawingHandler.ChartAxesController.GetXAxisInformation(
                this.xAxisUnitName.UnitName, this.xAxisUnitName.PlacementPosition);
            var yAxisInformation = DrawingHandler.ChartAxesController.GetYAxisInformation(
                this.yAxisUnitName.UnitName, this.yAxisUnitName.PlacementPosition);

            Point leftCorner = new Point(
                xAxisInformation.ConvertToDpiValue(currentLocation.X, this.xAxisUnitName.CategoryName),
                    yAxisInformation.ConvertToDpiValue(currentLocation.Y, this.yAxisUnitName.CategoryName));
            Point rightCorner = new Point(
                xAxisInformation.ConvertToDpiValue(currentLocation.BottomRight.X, this.xAxisUnitName.CategoryName),
                yAxisInformation.ConvertToDpiValue(currentLocation.BottomRight.Y, this.yAxisUnitName.CategoryName));
            double height;
            double width;
            // Abs keeps the size positive when an axis maps upward, e.g. Y data 0..10 drawn from
            // pixel 300 to 100 gives a height of 200.
            height = Math.Abs(leftCorner.Y - rightCorner.Y);
            width = Math.Abs(leftCorner.X - rightCorner.X);

            if (this.selectionMarkerStyle.AreaType == SelectionAreaType.Horizontal)
            {
                // A horizontal band spans the full canvas height plus 10 pixels above and below,
                // so its top is placed at -10. For example, a 400 pixel canvas gives a height of
                // 420.
                height = DrawingHandler.FrontCanvasReferenceHeight + 20d;
                Height = height;
                Width = width;
                Canvas.SetLeft(this, leftCorner.X);
                Canvas.SetTop(this, -10d);
            }
            else if (this.selectionMarkerStyle.AreaType == SelectionAreaType.Vertical)
            {
                // A vertical band does the same across the width: it is placed at left -10 and is
                // the canvas width plus 20 pixels wide.
                width = DrawingHandler.FrontCanvasReferenceWidth + 20d;
                Height = height;
                Width = width;
                Canvas.SetLeft(this, -10d);
                Canvas.SetTop(this, leftCorner.Y);
            }
            else
            {
                Height = height;
                Width = width;
                Canvas.SetLeft(this, leftCorner.X);
                Canvas.SetTop(this, leftCorner.Y);
            }
            // Raised on every update, including each arrange pass, even when the location has not
            // changed.
            OnPositionChanged(new SelectionMarkerEventArgs(currentLocation.TopLeft));
        }

        private void OnPositionChanged(SelectionMarkerEventArgs e)
        {
            if (MarkerPositionChanged != null)
            {
                MarkerPositionChanged(this, e);
            }
        }

        /// <summary>
        /// This is the reverse conversion: after a resize, the pixel layout slot is converted back
        /// into data units. It assumes DrawingHandler is set, which holds only while the handler is
        /// attached.
        /// </summary>
        private void SelectionMarkerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var xAxisInformation = DrawingHandler.ChartAxesController.GetXAxisInformation(
                this.xAxisUnitName.UnitName, this.xAxisUnitName.PlacementPosition);
            var yAxisInformation = DrawingHandler.ChartAxesController.GetYAxisInformation(
                this.yAxisUnitName.UnitName, this.yAxisUnitName.PlacementPosition);

            Rect location = LayoutInformation.GetLayoutSlot(this);
            double x_left = xAxisInformation.ConvertDPItoRealValue(location.X, this.xAxisUnitName.CategoryName);
            double y_left = yAxisInformation.ConvertDPItoRealValue(location.Y, this.yAxisUnitName.CategoryName);
            // The width and height are measured from this new top-left corner, so the location
            // must be set first.
            currentLocation.Location = new Point(x_left, y_left);

            double x_right = xAxisInformation.ConvertDPItoRealValue(location.BottomRight.X, this.xAxisUnitName.CategoryName);
            double y_right = yAxisInformation.ConvertDPItoRealValue(location.BottomRight.Y, this.yAxisUnitName.CategoryName);
            currentLocation.Width = Math.Abs(x_right - x_left);
            currentLocation.Height = Math.Abs(y_right - y_left);
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Every left-button press toggles the selection state, even when the press starts a
            // drag.
            Selector.SetIsSelected(this, !Selector.GetIsSelected(this));
        }

        #region IChartElement Members

        /// <summary>
        /// Gets the containing chart.
        /// </summary>
        /// <value>The chart.</value>
        public virtual IChartControl Chart
        {
            get
            {
                return chart;
            }
        }
        /// <summary>
        /// Invoked when the element is added to a containing chart.
        /// </summary>
        /// <param name="chartControl">The containing chart.</param>
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            if (chartControl == null)
            {
                throw new ArgumentNullException("chartControl");
            }
            this.chart = chartControl;
            // The handler is null if the chart's DrawingHandler does not implement the internal
            // interface.
            this.DrawingHandler = chart.DrawingHandler as IUIDrawingHandlerInternal;
            this.SizeChanged += SelectionMarkerSizeChanged;
            // The geometry is built from the style in effect at attach time; style changes made
            // later do not rebuild the content.
            this.Content = SelectionMarkerGeometryCreator.GetGeometry(selectionMarkerStyle);
            try
            {
                // Normal areas get the style whose key names resize and rotate; horizontal and
                // vertical bands get the resize-only style.
                if (selectionMarkerStyle.AreaType == SelectionAreaType.Normal)
                {
                    ResourceDictionary resourceDictionary = new ResourceDictionary()
                    {
                        Source = new Uri("/Chart;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute)
                    };
                    this.Style = (Style)resourceDictionary["DesignerItemResizeRotateStyle"];
                }
                else
                {
                    ResourceDictionary resourceDictionary = new ResourceDictionary()
                    {
                        Source = new Uri("/Chart;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute)
                    };
                    this.Style = (Style)resourceDictionary["DesignerItemResizeStyle"];
                }
            }
            catch (Exception exception)
            {
                LoggerProvider.Logger.Error(exception.Message);
                // The error is logged and rethrown, so attaching fails.
                throw;
            }
        }

        /// <summary>
        /// Invoked when the element is removed from the containing chart.
        /// </summary>
        public virtual void OnChartDetaching()
        {
            // Unhook the handler before DrawingHandler is cleared, because
            // SelectionMarkerSizeChanged dereferences it.
            this.SizeChanged -= SelectionMarkerSizeChanged;
            if (this.MarkerElementRemoved != null)
            {
                // Subscribers are notified while Chart still refers to the chart being left.
                this.MarkerElementRemoved(this, new EventArgs());
            }
            this.chart = null;
            this.Style = null;
            this.DrawingHandler = null;
        }

        /// <summary>
        /// Invoked by the new framework system where it is about to run the measurement pass.
        /// </summary>
        public virtual void MeasurePass()
        {
        }

        /// <summary>
        /// Invoked by the new framework system where it is about to run the arrangement pass.
        /// </summary>
        public virtual void ArrangePass()
        {
            Panel.SetZIndex(this, zIndex);
            // Each arrange pass reapplies CurrentLocation to the pixel geometry, so axis rescaling
            // moves the marker.
            this.UpdateSelectionMarker();
        }

        /// <summary>
        /// Validates whether the drawing is required for this class element.
        /// </summary>
        /// <returns>Returns true, if the elements requires a redrawing.</returns>
        public virtual bool IsUpdateRequired()
        {
            return false;
        }

        public int ZIndex
        {
            get
            {
                return zIndex;
            }
            set
            {
                // Values outside the allowed range are ignored without an error, and the previous
                // z-index is kept.
                if (value >= DrawingZIndex.MinimumZindex && value <= DrawingZIndex.UserMaximumZIndex)
                {
                    zIndex = value;
                }
            }
        }

        #endregion

        #region IDrawingAxisElement Members

        /// <summary>
        /// Gets the name of the x axis unit.
        /// </summary>
        public virtual AxisUnitName XAxisUnitName
        {
            get
            {
                return this.xAxisUnitName;
            }
        }

        /// <summary>
        /// Gets the name of the y axis unit.
        /// </summary>
        public virtual AxisUnitName YAxisUnitName
        {
            get
            {
                return this.yAxisUnitName;
            }
        }

        /// <summary>
        /// Gets the minimum and maximum value of the element.
        /// </summary>
        /// <param name="considerGeometrySize">if set to true, the geometry size will be considered for calculating the minmax data.</param>
        /// <returns>Returns the x and y minimum mand maximum values.</returns>
        public virtual XYMinMaxValues GetMinMax(bool considerGeometrySize)
        {
            // The Y minimum comes from the top and the maximum from the bottom, so this assumes a
            // non-negative height. The considerGeometrySize argument is not used.
            return new XYMinMaxValues()
            {
                MinimumXValue = currentLocation.BottomLeft.X,
                MaximumXValue = currentLocation.BottomRight.X,
                MinimumYValue = currentLocation.TopLeft.Y,
                MaximumYValue = currentLocation.BottomLeft.Y
            };
        }

        /// <summary>
        /// Gets or sets a value indicating whether can update axis minimum and maximum values based on this drawing element.
        /// </summary>
        /// <value>
        /// <c>true</c> if can update axis minimum and maximum values  based on this drawing element; otherwise, <c>false</c>.
        /// </value>
        public bool CanUpdateAxisMinMax { get; set; }

        /// <summary>
        /// Determines whether the curve in drawable region.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the curve in drawable region; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsCurveInDrawableRegion()
        {
            return true;
        }

        /// <summary>
        /// Clears the drawing.
        /// </summary>
        public virtual void ClearDrawing()
        {
        }

        #endregion

        #region ISelectionMarkerInternal Members
        
        /// <summary>
        /// Occurs when the element has been removed from the chart.
        /// </summary>
        protected event EventHandler MarkerElementRemoved;


        /// <summary>
        /// Occurs when the element has been removed from the chart.
        /// </summary>
        public event EventHandler ElementRemoved
        {
            add { MarkerElementRemoved += value; }
            remove { MarkerElementRemoved -= value; }
        }


        /// <summary>
        /// Occurs when position of marker changed.
        /// </summary>
        private event SelectionMarkerPositionChanged MarkerPositionChanged; 
        
        /// <summary>
        /// Occurs when position of marker changed.
        /// </summary>
        public event SelectionMarkerPositionChanged PositionChanged 
        {
            add { MarkerPositionChanged += value; }
            remove { MarkerPositionChanged -= value; }
        }


        #endregion

        #region IDragableElement Members

        /// <summary>
        /// Gets or sets a value indicating whether this element can be dragged.
        /// </summary>
        /// <value><c>true</c> if this element can be dragged; otherwise, <c>false</c>.</value>
        public bool CanDrag { get; set; }

        Point IDragableElement.GetNextValidPoint(Point proposedPoint)
        {
            Point point = proposedPoint;
            var xAxisInformation = DrawingHandler.ChartAxesController.GetXAxisInformation(this.xAxisUnitName.UnitName, this.xAxisUnitName.PlacementPosition);
            var yAxisInformation = DrawingHandler.ChartAxesController.GetYAxisInformation(this.yAxisUnitName.UnitName, this.yAxisUnitName.PlacementPosition);

            // Dont move the marker and let it be confined to its path, except while dragging mouse to selection
            if (selectionMarkerStyle.AreaType == SelectionAreaType.Horizontal)
            {
                // The drag is confined to one axis. A horizontal band stays at its -10 top offset,
                // and a vertical band at its -10 left offset.
                point.Y = -10d;
            }
            else if (selectionMarkerStyle.AreaType == SelectionAreaType.Vertical)
            {
                point.X = -10d;
            }

            double x = xAxisInformation.ConvertDPItoRealValue(point.X, this.xAxisUnitName.CategoryName);
            double y = yAxisInformation.ConvertDPItoRealValue(point.Y, this.yAxisUnitName.CategoryName);
            // Only the location is updated while dragging; the size in data units is kept.
            currentLocation.Location = new System.Windows.Point(x, y);
            return point;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this element can be resized.
        /// </summary>
        /// <value><c>true</c> if this element can be resized; otherwise, <c>false</c>.</value>
        public bool CanResize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this element can be rotated.
        /// </summary>
        /// <value><c>true</c> if this element can be rotated; otherwise, <c>false</c>.</value>
        public bool CanRotate { get; set; }

        /// <summary>
        /// Gets the next valid point.
        /// </summary>
        /// <param name="proposedPoint">The proposed point.</param>
        /// <returns>
        /// Returns the Point same as the input point.
        /// </returns>
        protected virtual Point GetNextValidPoint(Point proposedPoint)
        {
            // Routes through the explicit interface implementation so subclasses share the same
            // confinement logic.
            return ((IDragableElement)this).GetNextValidPoint(proposedPoint);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
        protected bool Disposed
        {
            get
            {
                return disposed;
            }
            set
            {
                this.disposed = value;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposed flag is set; no resources or event handlers are released here.
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                Disposed = true;
            }
        }

        #endregion
    }
}
