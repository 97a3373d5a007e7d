using System;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Security.Permissions;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.Zoom;
using Mimera.GALSATIX.Chart.Pan;
using Mimera.GALSATIX.Chart.ChartNavigation;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Interface for chart control.
    /// </summary>
    public interface IChartControl
    {
        #region Properties

        /// <summary>
        /// Gets curves belonging to the chart control for plotting.
        /// </summary>
        ChartDataCollection<ICurveBase> Series { get; }

        /// <summary>
        /// Gets collection of position indicators.
        /// </summary>
        ChartDataCollection<IPositionIndicator> PositionIndicators { get; }

        /// <summary>
        /// Gets collection of selection markers on chart plot area.
        /// </summary>
        ChartDataCollection<ISelectionMarker> SelectionMarkers { get; }

        /// <summary>
        /// Gets or sets a value stating whether pan is enabled.
        /// </summary>
        bool IsPanEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether the marker always operates on the nearest curve to the X-Coordinate of mouse location.
        /// </summary>
        bool IsVerticalMarkerEnabled { get; set; }

        /// <summary>
        /// Gets or sets the vertical marker object.
        /// </summary>
        SyncedPositionIndicator VerticalMarker { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether to enable/disable VerticalPositionIndicator, which is applicable only for SyncedPositionIndicator (i.e., 2D markers).
        /// </summary>
        bool SyncLeftAndRightYAxis { set; get; }

        /// <summary>
        /// Gets Cartesian axes collection, each axis representing two axes on the corresponding plot area.
        /// </summary>
        ChartDataCollection<IRectangularCartesianAxes> CartesianAxes { get; }

        /// <summary>
        /// Gets collection of special drawing markers to draw special lines or rectangles inside the chart.
        /// </summary>
        ChartDataCollection<ISpecialDrawingMarker> SpecialMarkers { get; }

        /// <summary>
        /// Gets dynamically movable text block.
        /// </summary>
        ChartDataCollection<IAnnotation> Annotations { get; }

        /// <summary>
        /// Gets chart title object of the control.
        /// </summary>
        CustomHeaderBorder Title { get; }

        /// <summary>
        /// Gets chart footer txt object of the control.
        /// </summary>
        TextBlock Footer { get; }

        /// <summary>
        /// Gets chart left title object of the control.
        /// </summary>
        TextBlock LeftTitle { get; }

        /// <summary>
        /// Gets chart right title object of the control.
        /// </summary>
        TextBlock RightTitle { get; }

        /// <summary>
        /// Gets the canvas in which markers are placed on chart.
        /// </summary>
        Canvas ChartFrontCanvas { get; }

        /// <summary>
        /// Sets the zoom interface object.
        /// </summary>
        IZoom ZoomInterface { set; }

        /// <summary>
        /// Sets the pan interface object.
        /// </summary>
        IPan PanInterface { set; }

        /// <summary>
        /// Gets the manager class object for all axis variables of rectangular coordinate (Cartesian) system.
        /// </summary>
        IChartAxes Axes { get; }
        
        /// <summary>
        /// Adds an annotation with given unit name X and Y.
        /// </summary>
        /// <param name="point">Annotation point.</param>
        /// <param name="unitNameX">The axis unit name for x-axis.</param>
        /// <param name="unitNameY">The axis unit name for y-axis.</param>
        void AddAnnotation(Point point, AxisUnitName unitNameX, AxisUnitName unitNameY);

        /// <summary>
        /// Gets or sets a value stating whether the chart drawing should be enabled or not.
        /// </summary>
        bool IsControlledRenderingEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether the chart drawing should be enabled or not.
        /// </summary>
        bool IsRenderingEnabled { get; set; }

        /// <summary>
        /// Gets the Chart ContextMenu object for CHart.
        /// </summary>
        ChartControlContextMenu ChartContextMenu { get; }

        /// <summary>
        /// Gets the ILegend object for Chart.
        /// </summary>
        ILegend ChartLegend { get; }

        /// <summary>
        /// Gets or sets a value stating whether zooming is enabled.
        /// </summary>
        bool IsZoomEnabled { get; set; }
        
        /// <summary>
        /// Gets the Draw handler class.
        /// </summary>
        IUIDrawingHandler DrawingHandler { get; }

        /// <summary>
        /// Gets a value indicating whether the chart has been zoomed or not.
        /// </summary>
        bool IsChartZoomed { get; }

        #endregion

        #region Methods


        /// <summary>
        /// Selects the all data series.
        /// </summary>
        void SelectAllCurves();

        /// <summary>
        /// UnSelect all data series.
        /// </summary>
        void UnselectAllCurves();

        /// <summary>
        /// Hides all the data series.
        /// </summary>
        /// <param name="forceRedraw">bool value to force redraw the chart after hiding.</param>
        void HideAllCurves(bool forceRedraw);

        /// <summary>
        /// Shows all the data series.
        /// </summary>
        /// <param name="forceRedraw">bool value to force redraw the chart after displaying all data serie.</param>
        void ShowAllCurves(bool forceRedraw);

        /// <summary>
        /// ReDraw the whole chart.
        /// </summary>
        void Redraw();

        /// <summary>
        /// Clears the control rendering the plot.
        /// </summary>
        void Clear();

        /// <summary>
        /// Copies chart image to clipboard having chart as Complete, PlotElements,RightPanel and LegendPanel.
        /// </summary>
        /// <param name="snapshotType">Interested chart rgion to capture.</param>
        /// <returns>If true copies chart to clipboard successfully</returns>
        bool CopyChartToClipboard(SnapshotTypes snapshotType = SnapshotTypes.Complete);

        /// <summary>
        /// Copies chart image to specified size having chart as Complete, PlotElements,RightPanel and LegendPanel
        /// </summary>
        /// <param name="requiredSize">Image size to copy</param>
        /// <param name="snapshotType">Interested chart rgion to capture.</param>
        /// <returns>If true copies chart to clipboard successfully</returns>
        bool CopyChartToClipboard(Size requiredSize, SnapshotTypes snapshotType = SnapshotTypes.Complete);

        /// <summary>
        /// Copies the chart to the given dimensions i.e. size of returned image.
        /// </summary>
        /// <param name="requiredSize">The size for the chart to be saved.</param>
        /// <param name="snapshotType">Interested chart region to capture.</param>
        /// <returns>Chart image of specified size.</returns>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        BitmapSource CreateChartCopy(Size requiredSize, SnapshotTypes snapshotType = SnapshotTypes.Complete);

        /// <summary>
        /// Saves screenshot of the plot in resolution of actual chart.
        /// </summary>
        /// <param name="filePath">Filename including Path.</param>
        /// <param name="savingFormat">Type of save needed.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        void SaveScreenshot(string filePath, ChartSavingFormat savingFormat);

        /// <summary>
        /// Saves screenshot of the plot of the specified height and width.
        /// </summary>
        /// <param name="filePath">Filename including Path.</param>
        /// <param name="savingFormat">Type of save needed.</param>
        /// <param name="height">Image height.</param>
        /// <param name="width">Image width.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        void SaveScreenshot(string filePath, ChartSavingFormat savingFormat, int height, int width);

        /// <summary>
        /// Cuts the chart area.
        /// </summary>
        /// <param name="minimumXDpiValue">The minimum X dpi value.</param>
        /// <param name="maximumXDpiValue">The maximum X dpi value.</param>
        void CutChartArea(double minimumXDpiValue, double maximumXDpiValue);

        /// <summary>
        /// Undoes the cut.
        /// </summary>
        void UndoCut();

        /// <summary>
        /// Exports the chart valid data.
        /// </summary>
        void ExportChartValidData();

        /// <summary>
        /// Updates the axes for zoom.
        /// </summary>
        /// <param name="rangeX">The zoomRectangle x.</param>
        /// <param name="rangeY">The zoomRectangle y.</param>
        void UpdateAxesForZoom(PointMinMax rangeX, PointMinMax rangeY);

        /// <summary>
        /// Updates the axes for pan.
        /// </summary>
        /// <param name="currentPosition">The current position.</param>
        /// <param name="movedPosition">The moved position.</param>
        void UpdateAxesForPan(Point currentPosition, Point movedPosition);

        /// <summary>
        /// Undo Zoom
        /// </summary>
        /// <returns>true if success</returns>
        bool UndoZoom();

        /// <summary>
        /// Update the right panel minimum width.
        /// </summary>
        /// <param name="minWidth">New minimum width of the right panel</param>
        void UpdateRightPanelMinWidth(double minWidth);

        /// <summary>
        /// Force a redraw of the curves after the empty chart has been draw once.
        /// </summary>
        /// <remarks>
        /// Call this function before <see cref="RedrawWithoutRendering"/>.
        /// </remarks>
        void RedrawCurves();


        /// <summary>
        /// Re-calculate all plocation and drawing in all panels
        /// </summary>
        /// <remarks>
        /// Call this function before <see cref="RedrawCurves"/>
        /// </remarks>
        void RedrawWithoutRendering();

        /// <summary>
        /// Sets the right y axis units label
        /// </summary>
        /// <param name="unitLabel">unit label to be set for the right y axis</param>
        void SetRightAxisUnitLabel(string unitLabel);

        #endregion

    }
}
