using System; 
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows; 
namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <summary>
    /// Mouse handler class for Chart. 
    /// This performs zoom and pan functions with the left mouse button
    /// </summary>
    internal class ChartMouseNavigation : IChartElement, IDisposable
    {
        ChartControl chart;
        IChartControlInternal chartInternal;
        IUIDrawingHandlerInternal drawingHandler;
        Canvas frontCanvas;
        bool isUpdateMousePosition = true;
        Point oldPosition;
        Point movedPosition;
        bool isMovedFromPan;
        Point startPosition;
        Point lastPosition;
        #region IScreenExtension Members
        /// <inheritdoc />
        public virtual IChartControl Chart
        {
            get { return this.chart; }
        }

        #endregion

        /// <summary>
        /// Method for chart double click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartControlMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.UpdateMousePositions(e);
            // Zooming out on a double click happens only while the front canvas has keyboard
            // focus.
            if (this.frontCanvas.IsFocused == true)
            {
                this.drawingHandler.ChartZoomHandler.PerformZoomOut();
            }
        }



        /// <summary>
        /// Handling the event when the user moves the mouse over the chart.
        /// </summary>
        /// <param name="sender"> Takes in the source of the sender event that triggered the mouse move.</param>
        /// <param name="e"> Takes in the Mouse Event Identifiers to capture the location of the mouse during a mouse move.</param>
        private void ChartControlMouseMove(object sender, MouseEventArgs e)
        {
            // if the left mouse button is pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (this.chart.IsZoomEnabled == true)
                {
                    // Zoom takes priority: while the button is held in zoom mode, panning is
                    // switched off.
                    this.chart.IsPanEnabled = false;
                    this.drawingHandler.ChartZoomHandler.DrawZoomRect(e.GetPosition(this.chart),
                                                                      e.GetPosition(this.frontCanvas));
                    isMovedFromPan = false;

                }
                else if (this.chart.IsPanEnabled == true)
                {
                    this.movedPosition = e.GetPosition(this.chart);
                    // On the first move after a press, the old position is set to the current one,
                    // so the first pan step moves by zero rather than jumping from a stale point.
                    if (isUpdateMousePosition == true)
                    {
                        this.oldPosition = this.movedPosition;
                        this.startPosition = this.movedPosition;
                        isUpdateMousePosition = false;
                    }
                    // Start holds the first point of the drag and last the latest point; the
                    // button-up handler reads them as its zoom range.
                    this.lastPosition = this.movedPosition;
                    this.drawingHandler.ChartPanHandler.PerformPan(this.oldPosition, this.movedPosition);
                    // Each step pans by the change since the previous move, for example (100,50)
                    // to (104,47) pans by (4,-3).
                    this.oldPosition = this.movedPosition;
                    isMovedFromPan = true;
                }
            }        // if the left mouse button is not pressed.
            else if (e.LeftButton != MouseButtonState.Pressed)
            {
                // Moving with the button up clears any zoom rectangle left from an interrupted
                // drag.
                this.drawingHandler.ChartZoomHandler.ResetZoomRectangle();
                // Release the mouse capture.
                this.chart.ReleaseMouseCapture();
            }
            else
            {
                // Release the mouse capture.
                this.chart.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Method for change mouse Position on Right Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartControlPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.UpdateMousePositions(e);
        }

        /// <summary>
        /// Method for Handling the event when the user releases left mouse button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartControlMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // If the left button was clicked once, it should be a single zoom.
            if (e.ClickCount == 1)
            {
                if (isMovedFromPan)
                {
                    var mouseCoord = e.GetPosition(this.chart);
                    // The range is built in chart pixel coordinates from the last pan step;
                    // Minimum may be greater than Maximum when the drag moves left or up.
                    XYMinMaxValues values = new XYMinMaxValues
                    {
                        MinimumXValue = startPosition.X,
                        MinimumYValue = startPosition.Y,
                        MaximumXValue = lastPosition.X,
                        MaximumYValue = lastPosition.Y
                    };
                    this.drawingHandler.ChartAxesController.UpdateZoomRange(values);
                }

                // Zoom-in runs after every single click, including a pan that has just finished.
                this.drawingHandler.ChartZoomHandler.PerformZoomIn();
            }
        }

        /// <summary>
        /// Method for Handling the event when the user presses left mouse button.
        /// </summary>
        /// <param name="sender"> Takes in the source of the sender event that triggered the mouse move.</param>
        /// <param name="e"> Takes in the Mouse Event Identifiers to capture the mouse location
        /// during a mouse move.</param>
        private void ChartControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.UpdateMousePositions(e);
            // If the left mouse button was clicked once, should we start panning? 
            if (e.ClickCount == 1 && e.LeftButton == MouseButtonState.Pressed)
            {
                // Checking to see if LeftCtrl is pressed
                if(Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    // Checking to see if mouse is captured.
                    // Currently, the chart gets redrawn when left(ctrl) is pressed and released.
                    if (this.chart.IsMouseCaptured) {return;}
                    var mouseCoordinates = e.GetPosition(this.chart);

                    this.chart.CaptureMouse();
                }

                if (e.ClickCount == 1)
                {
                    chart.RemoveTextboxAdorners();
                }
                // Each press resets the pan state, so the next move starts a new pan from the
                // press position.
                isMovedFromPan = false;
                this.drawingHandler.ChartZoomHandler.InitializeZoomOperation();
                isUpdateMousePosition = true;
            }
        }

        /// <summary>
        /// Updates cursor location values
        /// </summary>
        /// <param name="e"></param>
        private void UpdateMousePositions(MouseEventArgs e)
        {
            // Both coordinate spaces are recorded because the zoom handler works in both the front
            // canvas and the chart.
            this.drawingHandler.ChartZoomHandler.CursorLocationFrontCanvas = e.GetPosition(this.chartInternal.ChartFrontCanvas);
            this.drawingHandler.ChartZoomHandler.CursorLocationChart = e.GetPosition(this.chart);
        }

        private void LegendPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click on a legend panel opens the dialog; a single click has no effect
            // here.
            if (e.ClickCount == 2)
            {
                LegendDialogBox legendDialogBox = new LegendDialogBox(this.chart);
                legendDialogBox.ShowDialog();
            }
        }

        #region IChartElement Members
        /// <inheritdoc />
        public virtual void OnChartAttached(IChartControl chartParam)
        {
            this.chart = chartParam as ChartControl;
            this.chartInternal = chartParam as IChartControlInternal;
            if (this.chart == null || this.chartInternal == null)
            {
                throw new InvalidCastException("IChartControl does not contain ChartControl");
            }
            this.frontCanvas = this.chartInternal.ChartFrontCanvas;  
            this.chart.MouseLeftButtonDown += new MouseButtonEventHandler(ChartControlMouseLeftButtonDown);
            this.chart.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.ChartPreviewMouseLeftButtonDown);
            this.chart.MouseLeftButtonUp += new MouseButtonEventHandler(ChartControlMouseLeftButtonUp);
            this.chart.PreviewMouseRightButtonDown += new MouseButtonEventHandler(ChartControlPreviewMouseRightButtonDown);
            this.chart.MouseMove += new MouseEventHandler(ChartControlMouseMove);
            this.chart.MouseDoubleClick += new MouseButtonEventHandler(ChartControlMouseDoubleClick);
            this.chartInternal.LeftLegendPanel.MouseLeftButtonDown += new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chartInternal.RightLegendPanel.MouseLeftButtonDown += new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chartInternal.TopLegendPanel.MouseLeftButtonDown += new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chartInternal.BottomLegendPanel.MouseLeftButtonDown += new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            // The drawing handler is read last; until this line the mouse handlers added above
            // would see a null handler.
            drawingHandler = this.chart.InternalUIDrawingHandler; 
        }

        /// <inheritdoc />
        public virtual void OnChartDetaching()
        {
            // Every handler added on attach is removed here. chartInternal is kept, while the
            // other references are set to null.
            this.chart.MouseLeftButtonDown -= new MouseButtonEventHandler(ChartControlMouseLeftButtonDown);
            this.chart.MouseLeftButtonUp -= new MouseButtonEventHandler(ChartControlMouseLeftButtonUp);
            this.chart.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(ChartControlPreviewMouseRightButtonDown);
            this.chart.MouseMove -= new MouseEventHandler(ChartControlMouseMove);
            this.chart.MouseDoubleClick -= new MouseButtonEventHandler(ChartControlMouseDoubleClick);
            this.chart.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(ChartPreviewMouseLeftButtonDown);
            this.chartInternal.LeftLegendPanel.MouseLeftButtonDown -= new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chartInternal.RightLegendPanel.MouseLeftButtonDown -= new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chartInternal.TopLegendPanel.MouseLeftButtonDown -= new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chartInternal.BottomLegendPanel.MouseLeftButtonDown -= new MouseButtonEventHandler(LegendPanelMouseLeftButtonDown);
            this.chart = null;
            this.drawingHandler = null;
            this.frontCanvas = null; 

        }
        #endregion
        /// <summary>
        /// Handle preview left button down of the chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
         }
        #region Locked Dispose Pattern
        /// <summary> 
        /// Reference variable to hold information on the disposed state.
        /// </summary>
        protected bool Disposed;

        /// <summary> 
        /// Dispose Pattern implementation . 
        /// </summary> 
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Custom Dispose function to dispose the control.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether the control has to be disposed or not.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (this.Disposed == true)
                {
                    return;
                }

                this.Disposed = true;
            }
        }
        #endregion
    }
}
