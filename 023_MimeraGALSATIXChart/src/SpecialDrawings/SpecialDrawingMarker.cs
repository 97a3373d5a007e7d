using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart.SpecialDrawings
{
    /// <summary>
    /// Hosts an ISpecialDrawing on the chart front canvas. It redraws the drawing's visuals when
    /// the drawing reports a change.
    /// </summary>
    public class SpecialDrawingMarker : FrameworkElement, ISpecialDrawingMarkerInternal, ISpecialDrawingMarker, IDrawingElement, IChartElement, IDisposable, IDrawingAxisElement
    {
        /// <summary>
        /// Private members
        /// </summary>
        private readonly ISpecialDrawing markerDrawing;
        private readonly AxisUnitName axisXUnitName;
        private readonly AxisUnitName axisYUnitName;
        private IChartControl chart;
        private IChartControlInternal chartInternal;
        private VisualCollection children;
        private IUIDrawingHandlerInternal drawingHandler;

        /// <summary>
        /// SpecialDrawingMarker Constructor - unit is specified as string
        /// </summary>
        public SpecialDrawingMarker(string unitX, string unitY, ISpecialDrawing marker)
        {
            markerDrawing = marker;
            // Units given as strings always bind to the bottom X axis and the left Y axis.
            this.axisXUnitName = new AxisUnitName(unitX, PlacementPosition.Bottom);
            this.axisYUnitName = new AxisUnitName(unitY, PlacementPosition.Left);
            CommonConstructorIntialization();
        }

        /// <summary>
        /// SpecialDrawingMarker Constructor - unit is specified as AxisUnitName data structure.
        /// </summary>
        public SpecialDrawingMarker(AxisUnitName unitX, AxisUnitName unitY, ISpecialDrawing marker)
        {
            markerDrawing = marker;
            this.axisXUnitName = new AxisUnitName(unitX);
            this.axisYUnitName = new AxisUnitName(unitY);
            CommonConstructorIntialization();
        }

        private void CommonConstructorIntialization()
        {
            CanUpdateAxisMinMax = true;
            // The collection is owned by this element, so its visuals become this element's visual
            // children.
            children = new VisualCollection(this);
        }

        /// <summary>
        /// Gets the number of visual children.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Returns a special drawing marker
        /// </summary>
        public ISpecialDrawing Marker
        {
            get { return markerDrawing; }
        }

        /// <summary>
        /// Gets the unit in use by X axis.
        /// </summary>
        public string XUnit
        {
            get { return axisXUnitName.UnitName; }
        }

        /// <summary>
        /// Gets the unit in use by Y axis.
        /// </summary>
        public string YUnit
        {
            get { return axisYUnitName.UnitName; }
        }

        /// <summary>
        /// Gets the unit being used as X axis.
        /// </summary>
        public string CategoryX
        {
            get { return axisXUnitName.CategoryName; }
        }

        /// <summary>
        /// Gets the unit being used as Y axis.
        /// </summary>
        public string CategoryY
        {
            get { return axisYUnitName.CategoryName; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new ArgumentOutOfRangeException("index");

            return children[index];
        }

        #region IDrawingElement Members

        public virtual void MeasurePass()
        {
        }

        /// <summary>
        /// Old visuals are always removed first, so a marker that moves out of range leaves nothing
        /// behind.
        /// </summary>
        public virtual void ArrangePass()
        {
            children.Clear();
            if (!((IDrawingElement)this).IsCurveInDrawableRegion())
                return;

            List<DrawingVisual> markers = Marker.GetDrawing();
            foreach (DrawingVisual marker in markers)
            {
                children.Add(marker);
            }
        }

        /// <summary>
        /// Determines whether update to chart is required.
        /// </summary>
        /// <returns>True if an update is required.</returns>
        public virtual bool IsUpdateRequired()
        {
            if (Marker == null) return false;
            // Both the plain point range and the geometry-padded range are checked. The second
            // check always runs, so both are evaluated.
            bool isUpdateRequired = drawingHandler.ChartAxesController.IsUpdaeRequired(
                axisXUnitName, axisYUnitName, ((IDrawingAxisElement)this).GetMinMax(false));
            isUpdateRequired = drawingHandler.ChartAxesController.IsUpdaeRequired(
               axisXUnitName, axisYUnitName, ((IDrawingAxisElement)this).GetMinMax(true)) || isUpdateRequired;
            return isUpdateRequired;
        }

        /// <summary>
        /// Z-Index of the drawing marker
        /// </summary>
        public int ZIndex { get; set; }

        #endregion

        #region IDrawingAxisElement Members

        /// <summary>
        /// Gets the X axis unit name.
        /// </summary>
        public virtual AxisUnitName XAxisUnitName
        {
            get { return axisXUnitName; }
        }

        /// <summary>
        /// Gets the Y axis unit name.
        /// </summary>
        public virtual AxisUnitName YAxisUnitName
        {
            get { return axisYUnitName; }
        }

        /// <summary>
        /// Calculates the maximum and min-imum values in the current element.
        /// </summary>
        /// <returns>MinMax of this element.</returns>
        public virtual XYMinMaxValues GetMinMax(bool considerGeometrySize)
        {
            return Marker.GetMinMax(considerGeometrySize);
        }

        /// <summary>
        /// Determines whether this element should update the min/max value.
        /// </summary>
        /// <value>True if update is to be done.</value>
        public bool CanUpdateAxisMinMax { get; set; }

        /// <summary>
        /// Determines if the current curve is within the drawing region.
        /// </summary>
        /// <returns>True if the curve is in the drawable region.</returns>
        public virtual bool IsCurveInDrawableRegion()
        {
            // This uses only the point range, not label or arrow size, to decide visibility. A
            // marker partly outside the range on one axis still counts as in range.
            if (Marker == null) return false;
            XYMinMaxValues minMax = Marker.GetMinMax(false);
            AxisInformation axisInX = chart.Axes.GetXAxisInformation(axisXUnitName.UnitName, axisXUnitName.PlacementPosition);
            AxisInformation axisInY = chart.Axes.GetYAxisInformation(axisYUnitName.UnitName, axisYUnitName.PlacementPosition);
            bool isInDrawingRegion = true;
            var axisXMinMax = axisInX.GetAxisMinMax(axisXUnitName.CategoryName);
            var axisYMinMax = axisInY.GetAxisMinMax(axisYUnitName.CategoryName);

            if (minMax.MaximumYValue < axisYMinMax.MinimumValue ||
                minMax.MinimumYValue > axisYMinMax.MaximumValue)
            {
                isInDrawingRegion = false;
            }

            if (minMax.MaximumXValue < axisXMinMax.MinimumValue ||
                minMax.MinimumXValue > axisXMinMax.MaximumValue)
            {
                isInDrawingRegion = false;
            }
            return isInDrawingRegion;
        }

        #endregion

        /// <summary>
        /// Clears the drawing.
        /// </summary>
        public virtual void ClearDrawing()
        {
            children.Clear();
        }

        #region ISpecialDrawingMarkerInternal members

        public List<DrawingVisual> GetDrawing()
        {
            return Marker.GetDrawing();
        }
        #endregion

        /// <summary>
        /// Fires on property changed.
        /// </summary>
        public event EventHandler PropertyChanged;
        /// <summary>
        /// Calls onProperty changed
        /// </summary>
        /// <param name="e">Event argument which is being passed on the event raise</param>
        public void OnPropertyChanged(EventArgs e)
        {
            EventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region IChartElement Members

        /// <summary>
        /// Gets the the instance of IChartControl attached.
        /// </summary>
        public virtual IChartControl Chart
        {
            get { return chart; }
        }

        /// <summary>
        /// Called when the IChartControl is attached.
        /// </summary>
        /// <param name="chartControl">The IChartControl attached.</param>
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            // The chart is required. Its handler must be an IUIDrawingHandlerInternal and it must
            // implement IChartControlInternal, or an exception is thrown. In that case the canvas
            // has not yet been changed.
            if (chartControl == null)
            {
                throw new ArgumentNullException("chartControl");
            }

            chart = chartControl;
            drawingHandler = (IUIDrawingHandlerInternal)chart.DrawingHandler;
            chartInternal = chartControl as IChartControlInternal;
            if (drawingHandler == null || chartInternal == null)
            {
                throw new InvalidCastException("IChartControl does not contain ChartControl");
            }
            // Added to the front canvas before the drawing is attached, so the first redraw has a
            // parent.
            chartInternal.ChartFrontCanvas.Children.Add(this);

            //Attach the chart for the marker
            if (Marker != null)
            {
                IChartElement chartElement = Marker as IChartElement;
                if (chartElement != null)
                {
                    // The drawing is attached before it receives axis names. Its GetDrawing and
                    // GetMinMax rely on both.
                    chartElement.OnChartAttached(chart);
                }
                Marker.UpdateAxisInformation(axisXUnitName, axisYUnitName);
                Marker.PropertyChanged += MarkerPropertyChanged;
            }
        }

        /// <summary>
        /// Called when the IChartControl is detached.
        /// </summary>
        public virtual void OnChartDetaching()
        {
            // Requires a prior successful OnChartAttached. Otherwise chartInternal is null.
            chartInternal.ChartFrontCanvas.Children.Remove(this);

            if (Marker != null)
            {
                // The handler goes first, so a change raised while the drawing is detached or its
                // axis names are cleared does not redraw it.
                Marker.PropertyChanged -= MarkerPropertyChanged;
                IChartElement chartElement = Marker as IChartElement;
                if (chartElement != null)
                {
                    chartElement.OnChartDetaching();
                }
                Marker.UpdateAxisInformation(null, null);
            }
            chart = null;
            drawingHandler = null;
        }

        #endregion

        private void MarkerPropertyChanged(object sender, EventArgs e)
        {
            if (chart != null)
            {
                Redraw();
            }
        }

        private void Redraw()
        {
            // Change events can arrive during detaching. Redraw is skipped once the chart or
            // handler is gone.
            if (chart == null || drawingHandler == null) return;
            ((IDrawingElement)this).MeasurePass();
            ((IDrawingElement)this).ArrangePass();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected bool Disposed { get; set; }

        /// <summary>
        /// Disposing only clears the visuals. It does not detach from the chart or unsubscribe from
        /// the marker.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                    return;

                if (disposing)
                {
                    if (children != null)
                    {
                        children.Clear();
                    }
                }
                Disposed = true;
            }
        }
    }
}
