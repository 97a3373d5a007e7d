#region Using directives

using System.Windows.Controls;
using Mimera.GALSATIX.Chart.Zoom;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This interface represent the methods, events and properties available for UIDrawingHandler type.
    /// </summary>
    public interface IUIDrawingHandler
    {
        #region Defination(s)

        /// <summary>
        /// Gets a reference of the chart axes controller using this dat
        /// </summary>
        AxesController ChartAxesController
        {
            // Zoom and Pan are write-only here; read them back through the internal interface.
            get;
        }

        /// <summary>
        /// Sets the Zoom interface
        /// </summary>
        IZoom ZoomInterface
        {
            // Write-only; this is how a custom zoom strategy is plugged in.
            set;
        }

        /// <summary>
        /// Sets the Pan interface
        /// </summary>
        Mimera.GALSATIX.Chart.Pan.IPan PanInterface
        {
            set;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Checks if the chart is zoomed or not 
        /// </summary>
        /// <returns>bool</returns>
        bool IsChartZoomed();

        /// <summary>
        /// Resets the chart zoom to default zoom
        /// </summary>
        /// <returns>bool</returns>
        bool ResetZoom();

        /// <summary>
        /// Undo the chart zoom by one step 
        /// </summary>
        /// <returns>bool</returns>
        bool UndoZoom();

        /// <summary>
        /// Updates both X and Y axes MinMax with user given MinMax value
        /// </summary>
        /// <param name="rangeX">PointMinMax : User defined X valaue</param>
        /// <param name="rangeY">PointMinMax : User defined Y valaue</param>
        void UpdateAxesWithNewMinMax(PointMinMax rangeX, PointMinMax rangeY);

        /// <summary>
        /// This event is used to suspend chart rendering/update for a certain period set by the User Application
        /// </summary>
        event SuspendUpdateRequest SuspendUpdate;        

        /// <summary>
        /// Redarw Chart
        /// </summary>
        void Redraw();

        /// <summary>
        /// Redarw Chart without Rendering drawing 
        /// </summary>
        void RedrawWithoutRendering();

        /// <summary>
        /// This event is used to notify the user application on the chart render status 
        /// </summary>
        event System.EventHandler<ChartRenderingStatusChanged> ChartRenderingStatusChanged;

        #endregion
    }

    /// <summary>
    /// Internal view of the drawing handler, used by the chart itself for layout, threads and
    /// disposal.
    /// </summary>
    internal interface IUIDrawingHandlerInternal : IUIDrawingHandler, IChartElement, System.IDisposable
    {
        ChartElementContainer ChartContainer
        {
            get;
        }

        ChartControlSizeChangeCallback ChartSizeChangeCallback
        {
            get;
            set;
        }

        /// <summary>
        /// A flag the chart sets on resize and reads when redrawing.
        /// </summary>
        bool IsChartSizeChanged
        {
            get;
            set;
        }

        void AddAnnotation(System.Windows.Point point, AxisUnitName unitNameX, AxisUnitName unitNameY);

        bool EnableVerticalMarker
        {
            get;
            set;
        }

        SyncedPositionIndicator VerticalMarker
        {
            get;
            set;
        }

        /// <summary>
        /// Chart Front Canvas Actual Height when draw by WPF Grid
        /// </summary>
        double FrontCanvasReferenceHeight
        {
            // These four reference sizes are the canvas sizes laid out by the WPF grid.
            get;
            set;
        }

        /// <summary>
        /// Chart Front Canvas Actual Width when draw by WPF Grid
        /// </summary>
        double FrontCanvasReferenceWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Chart Back Canvas Actual Height when draw by WPF Grid
        /// </summary>
        double BackCanvasReferenceHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Chart Back Canvas Actual Width when draw by WPF Grid
        /// </summary>
        double BackCanvasReferenceWidth
        {
            get;
            set;
        }

        CutChartArea ChartCutter { get; }

        /// <summary>
        /// Stops drawing and blocks until the measure-pass thread ends; calling it from that thread
        /// itself would wait on itself.
        /// </summary>
        void StopDrawingAndWaitForMeasurePassThreadToComplete();

        /// <summary>
        /// Blocks until the measure-pass thread finishes; used before touching data that pass
        /// reads.
        /// </summary>
        void WaitForMeasurePassThreadCompletion();

        /// <summary>
        /// Gets the zoom handler.
        /// </summary>
        /// <value>
        /// The chart zoom handler.
        /// </value>
        ZoomHandler ChartZoomHandler { get; }

        /// <summary>
        /// Gets the pan handler.
        /// </summary>
        /// <value>
        /// The chart pain handler.
        /// </value>
        Mimera.GALSATIX.Chart.Pan.PanHandler ChartPanHandler { get; }
        /// <summary>
        /// The WPF grid that hosts the chart panels.
        /// </summary>
        Grid ChartGrid { get; }

        BackCanvasDrawingsController ChartBackCanvasDrawingController { get; }
        ActiveCurveHolder CurrentActiveCurve { get; }

        IZoom ChartZoom { get; }
        Mimera.GALSATIX.Chart.Pan.IPan ChartPan { get; }
        /// <summary>
        /// Returns every chart element so they can all be processed together.
        /// </summary>
        System.Collections.Generic.IEnumerable<IChartElement> GetAllChartElements();

        /// <summary>
        /// Sets a minimum width for the right panel so it does not get narrower than the given
        /// value.
        /// </summary>
        void UpdateRightPanelMinWidth(double minWidth);

    }
}
