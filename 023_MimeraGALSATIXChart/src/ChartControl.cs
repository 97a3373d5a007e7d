/*
 * Hosts a WPF chart as a templated control that hands nearly all data and drawing work to one
 * drawing handler created in the constructor, and exposes that handler's container collections
 * (series, indicators, markers, axes, annotations) as its own properties. The constructor loads a
 * style and template from a resource dictionary and applies them at once, so OnApplyTemplate runs
 * before construction ends. OnApplyTemplate resolves the named template parts, stores them on the
 * internal interface, attaches each basic chart element, and hooks the front canvas size change to
 * trigger redraws. Zoom and pan events from the handler are raised again with this control as
 * sender, while cuts, clears and resizes first set a shared stop-drawing flag and wait for the
 * handler's measure-pass thread before redrawing. Snapshot methods pick a target visual by
 * snapshot type, raise a cancellable requesting event and a taken event around the capture, and
 * send the result to the clipboard, a bitmap or a document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Security.Authentication.ExtendedProtection;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Mimera.GALSATIX.Chart.ChartNavigation;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.Utility;
using Mimera.GALSATIX.Chart.Zoom;
using Point = System.Windows.Point;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Primary chart control.
    /// An instance of chart control can be used as a single chart.
    /// </summary>
    [TemplatePart(Name = "part_ChartLeftLabelPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_ChartRightLabelPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_ChartBottomLabelPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_ChartTopLabelPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_ChartFrontDrawingCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "part_ChartBackDrawingCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "part_ChartBaseCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "part_ChartMainDrawingGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "Part_ChartCentralGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "Part_ChartBaseGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "part_TopLegendPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_BottomLegendPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_RightLegendPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_LeftLegendPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "part_TopLegendBorder", Type = typeof(Border))]
    [TemplatePart(Name = "part_BottomLegendBorder", Type = typeof(Border))]
    [TemplatePart(Name = "part_LeftLegendBorder", Type = typeof(Border))]
    [TemplatePart(Name = "part_RightLegendBorder", Type = typeof(Border))]
    public class ChartControl : Control, IChartControlInternal, IChartControl
    {
        #region Private fields

        /// <summary>
        /// Internal handler field.
        /// </summary>
        internal readonly IUIDrawingHandlerInternal InternalUIDrawingHandler;

        /// <summary>
        /// Only stored and returned by SyncLeftAndRightYAxis; nothing else in this class reads it.
        /// </summary>
        private bool syncLeftAndRightYAxis;
        /// <summary>
        /// The context menu, legend and the three navigation objects are created once in the
        /// constructor, attached to the chart in OnApplyTemplate through GetAllChartBasicElements,
        /// and disposed in Dispose.
        /// </summary>
        private readonly ChartControlContextMenu chartContextMenu;
        private readonly ILegend chartLegend;
        private readonly CustomChartCommands customNavigationCommands;
        private readonly ChartKeyboardNavigation keyboardNavigationCommands;
    
        private readonly ChartMouseNavigation mouseNavigationCommands;

        /// <summary>
        /// Set to this in the constructor, so the explicitly implemented IChartControlInternal
        /// members (template parts, StopDrawing, legend helpers) can be reached from inside the
        /// class through a typed reference.
        /// </summary>
        internal IChartControlInternal InternalChart;
        /// <summary>
        /// Public view of the same handler object that InternalUIDrawingHandler holds; Dispose sets
        /// this field to null but leaves the readonly internal field in place, so after disposal
        /// members that go through this field find null.
        /// </summary>
        internal IUIDrawingHandler UIDrawingHandler;
        private bool disposed;
        private ILogger log;
        /// <summary>
        /// Backing field of IChartControlInternal.StopDrawing, which writes it under lock(this);
        /// CanContinueDrawingCallback returns it to the drawing handler through
        /// ChartSizeChangeCallback.
        /// </summary>
        private bool stopDrawing;
        /// <summary>
        /// Keys looked up in the resource dictionary that UpdateChartTemplate loads; the template
        /// and the style must both be stored under these exact keys.
        /// </summary>
        private const string ChartTemplateKey = "defaultChartTemplate";
        private const string ChartStyleKey = "defaultChartStyle";
        /// <summary>
        /// Resolved from the template part "ChartBaseBorder"; it is the visual captured for
        /// complete snapshots and file screenshots, and its background is copied onto other visuals
        /// when a snapshot needs an opaque backdrop.
        /// </summary>
        internal Border chartBaseBorder;
        /// <summary>
        /// Collapsed once the template is applied; CreateChartCopy shows it, painted with an image
        /// of the current chart, only while the target visual is rendered at a size other than its
        /// own.
        /// </summary>
        internal Canvas chartBaseCanvasCover;
        private Canvas chartFrontCanvas;
        /// <summary>
        /// Starts as true in the constructor; the IsRenderingEnabled setter writes it and then
        /// redraws when the new value is true.
        /// </summary>
        private bool isRenderingEnabled;

        #endregion Private fields

        #region Properties

        /// <summary>
        /// The series collection.
        /// </summary>
        public ChartDataCollection<ICurveBase> Series
        {
            get
            {
                // Each collection property reads through the handler's ChartContainer on every
                // access, so the control keeps no copies and always sees the container's current
                // instance.
                return InternalUIDrawingHandler.ChartContainer.Series;
            }
        }

        /// <summary>
        /// The position indicators collection.
        /// </summary>
        public ChartDataCollection<IPositionIndicator> PositionIndicators
        {
            get
            {
                return InternalUIDrawingHandler.ChartContainer.PositionIndicators;
            }
        }

        /// <summary>
        /// The selection markers collection.
        /// </summary>
        public ChartDataCollection<ISelectionMarker> SelectionMarkers
        {
            get
            {
                return InternalUIDrawingHandler.ChartContainer.SelectionMarkers;
            }
        }

        /// <summary>
        /// The rectangular cartesian axes collection.
        /// </summary>
        public ChartDataCollection<IRectangularCartesianAxes> CartesianAxes
        {
            get
            {
                return InternalUIDrawingHandler.ChartContainer.CartesianAxes;
            }
        }

        /// <summary>
        /// The special marker collection.
        /// </summary>
        public ChartDataCollection<ISpecialDrawingMarker> SpecialMarkers
        {
            get
            {
                // The container member used here is SpecialMarker (singular), while the public
                // property is SpecialMarkers.
                return InternalUIDrawingHandler.ChartContainer.SpecialMarker;
            }
        }

        /// <summary>
        /// The annotations collection.
        /// </summary>
        public ChartDataCollection<IAnnotation> Annotations
        {
            get
            {
                return InternalUIDrawingHandler.ChartContainer.Annotations;
            }
        }

        /// <summary>
        /// Synchronous status for left and right y axis.
        /// </summary>
        public bool SyncLeftAndRightYAxis
        {
            get
            {
                return this.syncLeftAndRightYAxis;
            }

            set
            {
                this.syncLeftAndRightYAxis = value;
            }
        }

        public CustomHeaderBorder Title { get; private set; }

        public TextBlock Footer { get; private set; }

        public TextBlock LeftTitle { get; private set; }

        public TextBlock RightTitle { get; private set; }

        public virtual void ExportChartValidData()
        {
            // The export helper is built from the public drawing handler, and the using block
            // disposes it after Export returns or throws.
            using(var activity = new ChartExportHelper(UIDrawingHandler))
            {
                activity.Export();
            }
        }

        #endregion Properties
        public ILogger Logger
        {
            get
            {
                return this.log;
            }

            set
            {
                // Assigning the logger the provider already holds does nothing; otherwise the
                // provider is updated and this control caches the provider's Logger afterwards
                // rather than value itself. LoggerProvider is reached through its type name, so
                // the assignment is seen by every user of it, not only this chart.
                if (value == LoggerProvider.Logger)
                {
                    return;
                }

                LoggerProvider.AssignLogger(value);
                this.log = LoggerProvider.Logger;
            }
        }

        /// <summary>
        /// Chart zoom interface. Use this property to set zoom interface.
        /// By default the zoom interface is of X and Y axes.
        /// Use SetZoom method and override SetZoomForX and SetZoomForY methods for various zoom options.
        /// </summary>
        public IZoom ZoomInterface
        {
            set
            {
                // Set-only; the zoom strategy is stored on the handler, and this control keeps no
                // reference to it.
                this.UIDrawingHandler.ZoomInterface = value;
            }
        }

        /// <summary>
        /// Chart pan interface. Use this property to set pan interface.
        /// By default the pan interface is of X and Y axes.
        /// Use SetPan method and override SetPanForX and SetPanForY methods for various pan options.
        /// </summary>
        public Pan.IPan PanInterface
        {
            set
            {
                this.UIDrawingHandler.PanInterface = value;
            }
        }


        /// <summary>
        /// The point is passed on unchanged together with the unit names for the X and Y axes,
        /// which the handler uses to interpret its coordinates.
        /// </summary>
        public void AddAnnotation(System.Windows.Point point, AxisUnitName unitNameX, AxisUnitName unitNameY)
        {
            InternalUIDrawingHandler.AddAnnotation(point, unitNameX, unitNameY);
        }

        #region Public Properties

        public SyncedPositionIndicator VerticalMarker
        {
            get
            {
                // The vertical marker lives on the handler; Clear sets it to null after turning
                // the marker off.
                return this.InternalUIDrawingHandler.VerticalMarker;
            }

            set
            {
                this.InternalUIDrawingHandler.VerticalMarker = value;
            }
        }

        /// <summary>
        /// Auto property; nothing in this class reads it.
        /// </summary>
        public bool IsControlledRenderingEnabled { get; set; }

        public bool IsRenderingEnabled
        {
            get
            {
                return this.isRenderingEnabled;
            }

            set
            {
                // Storing true redraws straight away, even if rendering was already on; storing
                // false only records the value and triggers no redraw.
                this.isRenderingEnabled = value;
                this.RenderingIsEnabled();
            }
        }

        #endregion

        #region IChartControl implementation

        /// <summary>
        /// Access to axes data.
        /// </summary>
        public IChartAxes Axes { get; private set; }

        /// <summary>
        /// Access to chart context menu.
        /// </summary>
        public ChartControlContextMenu ChartContextMenu
        {
            get
            {
                return this.chartContextMenu;
            }
        }

        /// <summary>
        /// Access to chart legend.
        /// </summary>
        public ILegend ChartLegend
        {
            get
            {
                return this.chartLegend;
            }
        }

        /// <summary>
        /// Indicates whether chart has Zoom option or not.
        /// </summary>
        public bool IsZoomEnabled
        {
            get
            {
                // Zoom and pan switches are kept on the handler's zoom and pan handlers; the
                // constructor turns zoom on, while pan keeps whatever default the pan handler has.
                return InternalUIDrawingHandler.ChartZoomHandler.IsZoomEnabled;
            }
            set
            {
                InternalUIDrawingHandler.ChartZoomHandler.IsZoomEnabled = value;
            }
        }

        /// <summary>
        /// Indicates whether chart has Pan option or not.
        /// </summary>
        public bool IsPanEnabled
        {
            get
            {
                return InternalUIDrawingHandler.ChartPanHandler.IsPanEnabled;
            }
            set
            {
                InternalUIDrawingHandler.ChartPanHandler.IsPanEnabled = value;
            }
        }

        /// <summary>
        /// Indicates whether the vertical marker is enabled or not.
        /// </summary>
        public bool IsVerticalMarkerEnabled
        {
            get
            {
                // Backed by the handler's EnableVerticalMarker flag; Clear turns it off.
                return InternalUIDrawingHandler.EnableVerticalMarker;
            }
            set
            {
                InternalUIDrawingHandler.EnableVerticalMarker = value;
            }
        }

        public IUIDrawingHandler DrawingHandler
        {
            get
            {
                // Returns the same object as InternalUIDrawingHandler until Dispose sets the field
                // to null.
                return this.UIDrawingHandler;
            }
        }

        public Canvas ChartFrontCanvas
        {
            get
            {
                // Null until OnApplyTemplate resolves "part_ChartFrontDrawingCanvas"; since the
                // constructor applies the template, it is normally set by the time a caller can
                // read it.
                return chartFrontCanvas;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Static constructor.
        /// </summary>
        static ChartControl()
        {
            // Makes WPF look up the default style keyed by the ChartControl type; the instance
            // constructor also assigns Style directly in UpdateChartTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChartControl), new FrameworkPropertyMetadata(typeof(ChartControl)));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ChartControl()
        {
            // Every new chart resets the shared logger provider to a NullLogger, so a logger
            // assigned before constructing another chart is replaced.
            LoggerProvider.AssignLogger(new NullLogger());
            log = LoggerProvider.Logger;

            this.isRenderingEnabled = true;
            // The handler has to exist before anything below, because IsZoomEnabled, the event
            // hookups and OnApplyTemplate (run from UpdateChartTemplate) all go through
            // InternalUIDrawingHandler. The `as` cast gives null unless the concrete handler
            // implements IUIDrawingHandlerInternal.
            UIDrawingHandler = new UIDrawingHandler();
            InternalChart = this;
            InternalUIDrawingHandler = UIDrawingHandler as IUIDrawingHandlerInternal;

            keyboardNavigationCommands = new ChartKeyboardNavigation();
            mouseNavigationCommands = new ChartMouseNavigation();
            customNavigationCommands = new CustomChartCommands();
            chartContextMenu = new ChartControlContextMenu();

            // Legend and axes are created before the template is applied, because OnApplyTemplate
            // attaches them through GetAllChartBasicElements during UpdateChartTemplate.
            chartLegend = new Legend();
            Axes = new ChartAxes();
            this.IsZoomEnabled = true;

            // ApplyTemplate calls OnApplyTemplate synchronously, so the template parts are
            // resolved and the chart elements attached before the event hookups below.
            this.UpdateChartTemplate();

            // The handler's zoom and pan events are forwarded by the On... methods, which raise
            // this control's public events with the control as sender and the original arguments.
            InternalUIDrawingHandler.ChartZoomHandler.ChartZooming += this.OnChartZooming;
            InternalUIDrawingHandler.ChartZoomHandler.ChartZoomed += this.OnChartZoomed;
            InternalUIDrawingHandler.ChartZoomHandler.ChartUnZoomed += this.OnChartUnZoomed;
            InternalUIDrawingHandler.ChartZoomHandler.ChartResetZoomCompleted += this.OnChartResetZoomCompleted;

            InternalUIDrawingHandler.ChartPanHandler.ChartPanning += this.OnChartPanning;
            InternalUIDrawingHandler.ChartPanHandler.ChartPanned += this.OnChartPanned;

            // Rendering and text options are set as attached properties on the control itself.
            RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            RenderOptions.SetClearTypeHint(this, ClearTypeHint.Enabled);
            TextOptions.SetTextHintingMode(this, TextHintingMode.Fixed);
            TextOptions.SetTextRenderingMode(this, TextRenderingMode.ClearType);
            TextOptions.SetTextFormattingMode(this, TextFormattingMode.Display);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// To cut the chart area
        /// </summary>
        /// <param name="minimumXDpiValue">The minimum x value</param>
        /// <param name="maximumXDpiValue">The maximum x value</param>

        public virtual void CutChartArea(double minimumXDpiValue, double maximumXDpiValue)
        {
            // Cut returns false when nothing was cut, and in that case no stop-and-wait or redraw
            // takes place.
            if (!InternalUIDrawingHandler.ChartCutter.Cut(minimumXDpiValue, maximumXDpiValue))
            {
                // cuts not happened as the cut is not enabled or the cut range values are equal to axes points.
                return;
            }

            // Uses the handler's own stop-and-wait rather than the private helper of the same
            // name, then redraws with the new axis range.
            this.InternalUIDrawingHandler.StopDrawingAndWaitForMeasurePassThreadToComplete();
            UIDrawingHandler.Redraw();
        }

        /// <summary>
        /// To undo the chart cut
        /// </summary>
        public virtual void UndoCut()
        {
            // Only a successful undo stops the measure pass and redraws; a false result leaves the
            // chart untouched.
            if (InternalUIDrawingHandler.ChartCutter.UndoCut())
            {
                InternalUIDrawingHandler.StopDrawingAndWaitForMeasurePassThreadToComplete();
                UIDrawingHandler.Redraw();
            }
        }

        /// <summary>
        /// To apply right axis unit label
        /// </summary>
        /// <param name="unitLabel">The label to be applied</param>
        public void SetRightAxisUnitLabel(string unitLabel)
        {
            // Writes to the label resolved from "part_ChartTopRightAxisLabel"; GetTemplatePart
            // yields null for a missing part, so the template must contain it.
            InternalChart.TopRightAxisLabel.Text = unitLabel;
        }
        /// <summary>
        /// Change select status for all curves to IsSelected=True.
        /// </summary>
        public virtual void SelectAllCurves()
        {
            // The setter is reached through ICurveBase here, while UnselectAllCurves,
            // HideAllCurves and ShowAllCurves cast each series to CurveBase, so those three throw
            // InvalidCastException for a series that does not derive from CurveBase.
            foreach (ICurveBase curve in Series)
            {
                curve.IsSelected = true;
            }
        }

        /// <summary>
        /// Change select status for all curves to IsSelected=False.
        /// </summary>
        public virtual void UnselectAllCurves()
        {
            foreach (ICurveBase curve in Series)
            {
                ((CurveBase)curve).IsSelected = false;
            }
        }

        /// <summary>
        /// Make all curves not visible.
        /// </summary>
        /// <param name="forceRedraw">If true, redraw will be forced. Default false.</param>
        public void HideAllCurves(bool forceRedraw = false)
        {
            // The flags change at once, but the chart is redrawn only when forceRedraw is true;
            // otherwise the change shows on the next redraw.
            foreach (ICurveBase curve in Series)
            {
                ((CurveBase)curve).IsHidden = true;
            }

            if (forceRedraw)
            {
                Redraw();
            }
        }

        /// <summary>
        /// Make all curves visible.
        /// </summary>
        /// <param name="forceRedraw">If true, redraw will be forced. Default false.</param>
        public void ShowAllCurves(bool forceRedraw = false)
        {
            foreach (ICurveBase curve in Series)
            {
                ((CurveBase)curve).IsHidden = false;
            }

            if (forceRedraw)
            {
                Redraw();
            }
        }

        /// <summary>
        /// Redraws control.
        /// </summary>
        public void Redraw()
        {
            // Enter and exit are logged at debug level around the handler's redraw; with the
            // default NullLogger these calls have no visible effect.
            log.Debug("Chart Control Redraw call - Enter");
            UIDrawingHandler.Redraw();
            log.Debug("Chart Control Redraw call - exit");
        }

        /// <summary>
        /// Redraws control without rendering.
        /// </summary>
        public void RedrawWithoutRendering()
        {
            // Forwards to the handler's redraw variant that does not render.
            UIDrawingHandler.RedrawWithoutRendering();
        }

        /// <summary>
        /// Redraw all series new X and Y values.
        /// </summary>
        public void RedrawCurves()
        {
            // The typed foreach casts each series to CurveBase. The type checks run in a fixed
            // order (CustomDiscreteCurve, InteractiveBarCurve, DiscreteCurve, then the base), and
            // the first match gets its own RedrawCurves, so if one listed type derives from
            // another, the earlier check wins.
            if (Series != null)
            {
                foreach (CurveBase curveBase in Series)
                {
                    if (curveBase != null)
                    {
                       
                        CustomDiscreteCurve customDiscreteCurveBase = curveBase as CustomDiscreteCurve;
                        if (customDiscreteCurveBase != null)
                        {
                            (curveBase as CustomDiscreteCurve).RedrawCurves();
                        }
                       
                        else if (curveBase is InteractiveBarCurve)
                        {
                            (curveBase as InteractiveBarCurve).RedrawCurves();
                        }
                        else if (curveBase is DiscreteCurve)
                        {
                            (curveBase as DiscreteCurve).RedrawCurves();
                        }
                        else
                        {
                            curveBase.RedrawCurves();
                        }
                     }
                }

                // Position indicators are redrawn only inside the Series null check, after all
                // curves, and each one is cast to PositionIndicator.
                foreach (IPositionIndicator positionIndicator in PositionIndicators)
                {
                    ((PositionIndicator)positionIndicator).Redraw();
                }
            }
        }

        /// <summary>
        /// Clears all elements of chart.
        /// </summary>
        public virtual void Clear()
        {
            // The measure pass is stopped first, and the flag stays set while every collection is
            // emptied, so drawing does not run against collections that are half cleared.
            this.InternalUIDrawingHandler.StopDrawingAndWaitForMeasurePassThreadToComplete();
            InternalChart.StopDrawing = true;

            Series.Clear();
            PositionIndicators.Clear();
            SelectionMarkers.Clear();
            SpecialMarkers.Clear();
            Annotations.Clear();

            // The vertical marker is switched off before it is dropped, and then the legend's
            // entries are cleared through its internal interface.
            IsVerticalMarkerEnabled = false;
            VerticalMarker = null;
            ((chartLegend as ILegendInternal)).ClearAll();
            // The flag is cleared before Redraw so the final redraw, which shows the empty chart,
            // runs normally.
            InternalChart.StopDrawing = false;
            Redraw();
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Also reached from the constructor through ApplyTemplate; any later template application
        /// is ignored once both the base grid and the front canvas have been resolved.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
                       
            if (this.ChartBaseGrid == null || this.chartFrontCanvas == null) // Apply template once.
            {
                // Each part is found by name through Template.FindName; a missing name yields null
                // for that property rather than an exception, and a part of the wrong type throws
                // InvalidCastException.
                ChartBaseGrid = this.GetTemplatePart<Grid>("Part_ChartBaseGrid");
                ChartCentralGrid = this.GetTemplatePart<Grid>("Part_ChartCentralGrid");
                InternalChart.ChartDrawingMainGrid = this.GetTemplatePart<Grid>("part_ChartMainDrawingGrid");
                InternalChart.ChartBaseCanvas = this.GetTemplatePart<Canvas>("part_ChartBaseCanvas");
                InternalChart.ChartBackCanvas = this.GetTemplatePart<Canvas>("part_ChartBackDrawingCanvas");
                this.chartFrontCanvas = this.GetTemplatePart<Canvas>("part_ChartFrontDrawingCanvas");
               
                this.chartBaseBorder = this.GetTemplatePart<Border>("ChartBaseBorder");
                this.chartBaseCanvasCover = this.GetTemplatePart<Canvas>("part_ChartBaseCanvasCover");
                // Collapsed at once so the cover hides nothing until a resized snapshot needs it.
                this.chartBaseCanvasCover.Visibility = Visibility.Collapsed;
                InternalChart.TopLegendPanel = this.GetTemplatePart<Panel>("part_TopLegendPanel");
                InternalChart.BottomLegendPanel = this.GetTemplatePart<Panel>("part_BottomLegendPanel");
                InternalChart.RightLegendPanel = this.GetTemplatePart<Panel>("part_RightLegendPanel");
                InternalChart.LeftLegendPanel = this.GetTemplatePart<Panel>("part_LeftLegendPanel");

                InternalChart.TopLegendBorder = this.GetTemplatePart<Border>("part_TopLegendBorder");
                InternalChart.BottomLegendBorder = this.GetTemplatePart<Border>("part_BottomLegendBorder");
                InternalChart.LeftLegendBorder = this.GetTemplatePart<Border>("part_LeftLegendBorder");
                InternalChart.RightLegendBorder = this.GetTemplatePart<Border>("part_RightLegendBorder");

                InternalChart.TopLeftAxisLabel = this.GetTemplatePart<TextBlock>("part_ChartTopLeftAxisLabel");
                InternalChart.TopRightAxisLabel = this.GetTemplatePart<TextBlock>("part_ChartTopRightAxisLabel");
                InternalChart.BottomLeftAxisLabel = this.GetTemplatePart<TextBlock>("part_ChartBottomLeftAxisLabel");
                InternalChart.BottomRightAxisLabel = this.GetTemplatePart<TextBlock>("part_ChartBottomRightAxisLabel");
                InternalChart.TopLeftAxisRightLabel = this.GetTemplatePart<TextBlock>("part_ChartTopLeftAxisRightLabel");
                InternalChart.TopRightAxisLeftLabel = this.GetTemplatePart<TextBlock>("part_ChartTopRightAxisLeftLabel");

                // Title, Footer, LeftTitle and RightTitle take the primary labels, while the
                // secondary label of each side goes to the internal interface.
                Title = this.GetTemplatePart<CustomHeaderBorder>("part_TopAxisPrimaryLabel");
                InternalChart.TopAxisLabel = this.GetTemplatePart<TextBlock>("part_TopAxisSecondaryLabel");

                Footer = this.GetTemplatePart<TextBlock>("part_CharBottomAxisPrimaryLabel");
                InternalChart.BottomAxisLabel = this.GetTemplatePart<TextBlock>("part_CharBottomAxisSecondaryLabel");

                LeftTitle = this.GetTemplatePart<TextBlock>("part_ChartLeftAxisPrimaryLabel");
                InternalChart.LeftAxisLabel = this.GetTemplatePart<TextBlock>("part_ChartLeftAxisSecondaryLabel");

                RightTitle = this.GetTemplatePart<TextBlock>("part_ChartRightAxisPrimaryLabel");
                InternalChart.RightAxisLabel = this.GetTemplatePart<TextBlock>("part_ChartRightAxisSecondaryLabel");

                InternalChart.RightLabelPanel = this.GetTemplatePart<Panel>("part_ChartRightLabelPanel");
                InternalChart.LeftLabelPanel = this.GetTemplatePart<Panel>("part_ChartLeftLabelPanel");
                InternalChart.TopLabelPanel = this.GetTemplatePart<Panel>("part_ChartTopLabelPanel");
                InternalChart.BottomLabelPanel = this.GetTemplatePart<Panel>("part_ChartBottomLabelPanel");

                                
                // From here on, each size change of the front canvas records new reference sizes
                // and redraws through FrontChartCanvasSizeChanged; Dispose removes this handler.
                this.chartFrontCanvas.SizeChanged += new SizeChangedEventHandler(this.FrontChartCanvasSizeChanged);

                // Elements are attached only after every part has been stored, so each element can
                // reach the panels, canvases and labels during OnChartAttached.
                foreach (IChartElement chartElement in this.GetAllChartBasicElements())
                {
                    chartElement.OnChartAttached(this);
                }

                // Gives the handler a way to read the stop-drawing flag through
                // CanContinueDrawingCallback.
                InternalUIDrawingHandler.ChartSizeChangeCallback = new ChartControlSizeChangeCallback(this.CanContinueDrawingCallback);
            }
        }

        /// <summary>
        /// Access to chart base canvas.
        /// </summary>
        Canvas IChartControlInternal.ChartBaseCanvas { get; set; }

        /// <summary>
        /// Access to chart right label panel.
        /// </summary>
        Panel IChartControlInternal.RightLabelPanel { get; set; }

        /// <summary>
        /// Access to chart left label panel.
        /// </summary>
        Panel IChartControlInternal.LeftLabelPanel { get; set; }

        /// <summary>
        /// Access to chart top label panel.
        /// </summary>
        Panel IChartControlInternal.TopLabelPanel { get; set; }

        /// <summary>
        /// Access to chart bottom label panel.
        /// </summary>
        Panel IChartControlInternal.BottomLabelPanel { get; set; }

        /// <summary>
        /// Access to chart back canvas.
        /// </summary>
        Canvas IChartControlInternal.ChartBackCanvas { get; set; }

        /// <summary>
        /// Access to chart base grid.
        /// </summary>
        internal Grid ChartBaseGrid { get; private set; }

        /// <summary>
        /// Access to chart central grid.
        /// </summary>
        internal Grid ChartCentralGrid { get; private set; }

        /// <summary>
        /// Access to chart main drawing grid.
        /// </summary>
        Grid IChartControlInternal.ChartDrawingMainGrid { get; set; }

        /// <summary>
        /// Access to chart top legend panel.
        /// </summary>
        Panel IChartControlInternal.TopLegendPanel { get; set; }

        /// <summary>
        /// Access to chart bottom legend panel.
        /// </summary>
        Panel IChartControlInternal.BottomLegendPanel { get; set; }

        /// <summary>
        /// Access to chart right legend panel.
        /// </summary>
        Panel IChartControlInternal.RightLegendPanel { get; set; }

        /// <summary>
        /// Access to chart left legend panel.
        /// </summary>
        Panel IChartControlInternal.LeftLegendPanel { get; set; }

        /// <summary>
        /// Access to chart top legend border.
        /// </summary>
        Border IChartControlInternal.TopLegendBorder { get; set; }

        /// <summary>
        /// Access to chart bottom legend border.
        /// </summary>
        Border IChartControlInternal.BottomLegendBorder { get; set; }

        /// <summary>
        /// Access to chart left legend border.
        /// </summary>
        Border IChartControlInternal.LeftLegendBorder { get; set; }

        /// <summary>
        /// Access to chart right legend border.
        /// </summary>
        Border IChartControlInternal.RightLegendBorder { get; set; }

        /// <summary>
        /// Access to chart top axis label.
        /// </summary>
        TextBlock IChartControlInternal.TopAxisLabel { get; set; }

        /// <summary>
        /// Access to chart bottom axis label.
        /// </summary>
        TextBlock IChartControlInternal.BottomAxisLabel { get; set; }

        /// <summary>
        /// Access to chart left axis label.
        /// </summary>
        TextBlock IChartControlInternal.LeftAxisLabel { get; set; }

        /// <summary>
        /// Access to chart right axis label.
        /// </summary>
        TextBlock IChartControlInternal.RightAxisLabel { get; set; }

        /// <summary>
        /// Access to chart top left axis label.
        /// </summary>
        TextBlock IChartControlInternal.TopLeftAxisLabel { get; set; }

        /// <summary>
        /// Access to chart top right axis label.
        /// </summary>
        TextBlock IChartControlInternal.TopRightAxisLabel { get; set; }
        
        /// <summary>
        /// Access to chart top left axis right label.
        /// </summary>
        TextBlock IChartControlInternal.TopLeftAxisRightLabel { get; set; }

        /// <summary>
        /// Access to chart top right axis left label.
        /// </summary>
        TextBlock IChartControlInternal.TopRightAxisLeftLabel { get; set; }

        /// <summary>
        /// Access to chart bottom left axis label.
        /// </summary>
        TextBlock IChartControlInternal.BottomLeftAxisLabel { get; set; }

        /// <summary>
        /// Access to chart bottom right axis label.
        /// </summary>
        TextBlock IChartControlInternal.BottomRightAxisLabel { get; set; }

        /// <summary>
        /// Stops the drawings in case of drawing already in pogress.
        /// </summary>
        bool IChartControlInternal.StopDrawing
        {
            // The getter reads the field directly, while the setter writes under lock(this).
            get
            {
                return this.stopDrawing;
            }
            set
            {
                lock (this)
                {
                    this.stopDrawing = value;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called only from the IsRenderingEnabled setter; it redraws when the new value is true.
        /// </summary>
        private void RenderingIsEnabled()
        {
            if (IsRenderingEnabled)
            {
                UIDrawingHandler.Redraw();
            }
        }

        /// <summary>
        /// Lazily yields the seven attached parts in a fixed order: handler, keyboard, mouse,
        /// custom commands, context menu, legend, axes. The `as` casts give null for an object that
        /// does not implement IChartElement, and both callers call into each item without a check,
        /// so the handler, legend and axes must implement it.
        /// </summary>
        private IEnumerable<IChartElement> GetAllChartBasicElements()
        {
            yield return UIDrawingHandler as IChartElement;
            yield return this.keyboardNavigationCommands;
            yield return this.mouseNavigationCommands;
            yield return this.customNavigationCommands;
            yield return this.chartContextMenu;
            yield return chartLegend as IChartElement;
            yield return Axes as IChartElement;
        }

        /// <summary>
        /// The relative pack URI points into the assembly named Chart. Template is assigned as a
        /// local value after the style, so it takes precedence over any template the style sets,
        /// and ApplyTemplate builds the visual tree at once.
        /// </summary>
        private void UpdateChartTemplate()
        {
            var resources = new ResourceDictionary { Source = new Uri("/Chart;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute) };
            Style = resources[ChartStyleKey] as Style;
            var newTemplate = resources[ChartTemplateKey] as ControlTemplate;
            this.Template = newTemplate;
            this.ApplyTemplate();
        }

        /// <summary>
        /// FindName returns null for an unknown name, which the cast passes through for reference
        /// types; it throws only when the found element is not a T.
        /// </summary>
        private T GetTemplatePart<T>(string name)
        {
            return (T)Template.FindName(name, this);
        }

        
        private Cursor CreateInsertCursor()
        {
            // Builds a cursor from the InsertCursor resource bytes wrapped in a memory stream.
            MemoryStream memoryStream = new MemoryStream(Properties.Resources.InsertCursor);
            return new Cursor(memoryStream);
        }

        /// <summary>
        /// Unless left Ctrl is held, each selected curve is deselected and marked
        /// IsJustNowNotSelected, and every other curve has that mark cleared. Example: curves A
        /// (selected) and B (not) without Ctrl end as A deselected with the mark true and B with it
        /// false; with Ctrl held, nothing is deselected and both marks become false.
        /// </summary>
        internal void RemoveSelectionsOfAllCurves()
        {
            foreach (CurveBase curveBase in Series)
            {
                if (curveBase.IsSelected && !Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    curveBase.IsJustNowNotSelected = true;
                    curveBase.IsSelected = false;
                }
                else
                {
                    curveBase.IsJustNowNotSelected = false;
                }
            }
        }

        /// <summary>
        /// On each call, any text border whose Focuscount is 0 has it raised to 1, and then the
        /// method returns without touching the canvas. Only when no border had a count of 0
        /// (including when there are none) does the front canvas become focusable. Example: borders
        /// with counts 0 and 2 leave the canvas unchanged and become 1 and 2; the next call finds
        /// no zero and sets Focusable.
        /// </summary>
        internal void RemoveTextboxAdorners()
        {
            bool textBoxBorderCondition = true;
            foreach (UIElement item in chartFrontCanvas.Children)
            {
                if (item is CustomTextControlBorder)
                {
                    CustomTextControlBorder customTextControlBorder = (CustomTextControlBorder)item;
                    if (customTextControlBorder.Focuscount == 0)
                    {
                        textBoxBorderCondition = false;
                        customTextControlBorder.Focuscount++;
                    }
                }
            }

            if (!textBoxBorderCondition)
            {
                return;
            }

            chartFrontCanvas.Focusable = true;
        }
        void IChartControlInternal.UpdateLegend(LegendPlacementLocation location)
        {
            // Forwards the location to the public legend, whose own setter does the placement.
            ChartLegend.PlacementLocation = location;
        }

        void IChartControlInternal.ClearAllLegendPanel()
        {
            // Needs all four legend panels from the template, since each one is used without a
            // null check.
            InternalChart.LeftLegendPanel.Children.Clear();
            InternalChart.RightLegendPanel.Children.Clear();
            InternalChart.TopLegendPanel.Children.Clear();
            InternalChart.BottomLegendPanel.Children.Clear();
        }

        void IChartControlInternal.HideAllLegendBorder()
        {
            // The borders are made transparent rather than removed, so their thickness and the
            // layout stay the same.
            InternalChart.LeftLegendBorder.BorderBrush = Brushes.Transparent;
            InternalChart.TopLegendBorder.BorderBrush = Brushes.Transparent;
            InternalChart.BottomLegendBorder.BorderBrush = Brushes.Transparent;
            InternalChart.RightLegendBorder.BorderBrush = Brushes.Transparent;
        }

        #endregion

        #region Zoomand pan

        public void UpdateAxesForZoom(PointMinMax rangeX, PointMinMax rangeY)
        {
            // Passes the new minimum and maximum for both axes to the handler in one call.
            DrawingHandler.UpdateAxesWithNewMinMax(rangeX, rangeY);
        }

        public void UpdateAxesForPan(Point currentPosition, Point movedPosition)
        {
            // Translates the drag from currentPosition to movedPosition into new axis ranges
            // through the handler's axes controller.
            DrawingHandler.ChartAxesController.UpdateAxesForPan(currentPosition, movedPosition);
        }

        public bool IsChartZoomed
        {
            get
            {
                return DrawingHandler.IsChartZoomed();
            }
        }

        public bool UndoZoom()
        {
            // Returns the handler's result as is.
            return DrawingHandler.UndoZoom();
        }

        private void OnChartZooming(object sender, ZoomInEventArgs e)
        {
            // The delegate is copied to a local before the null check, so an unsubscription on
            // another thread between the check and the call cannot leave a null to invoke; the
            // other forwarders follow the same pattern.
            EventHandler<ZoomInEventArgs> handler = this.ChartZooming;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnChartZoomed(object sender, ZoomInEventArgs e)
        {
            EventHandler<ZoomInEventArgs> handler = this.ChartZoomed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnChartUnZoomed(object sender, EventArgs e)
        {
            EventHandler handler = this.ChartUnZoomed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnChartResetZoomCompleted(object sender, EventArgs e)
        {
            EventHandler handler = this.ChartResetZoomCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnChartPanning(object sender, PanEventArgs e)
        {
            EventHandler<PanEventArgs> handler = this.ChartPanning;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnChartPanned(object sender, PanEventArgs e)
        {
            EventHandler<PanEventArgs> handler = this.ChartPanned;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Resets zoom.
        /// </summary>
        /// <returns>True if reset is performed, false otherwise.</returns>
        public bool ResetZoom()
        {
            // Returns the handler's result as is.
            return DrawingHandler.ResetZoom();
        }

        public event EventHandler<ZoomInEventArgs> ChartZoomed;

        public event EventHandler<ZoomInEventArgs> ChartZooming;

        public event EventHandler ChartUnZoomed;

        public event EventHandler<PanEventArgs> ChartPanning;

        public event EventHandler<PanEventArgs> ChartPanned;

        public event EventHandler ChartResetZoomCompleted;
        #endregion Zoom and pan


               
        /// <summary>
        /// Returns true while a stop has been requested through StopDrawing.
        /// </summary>
        internal bool CanContinueDrawingCallback()
        {
            return this.stopDrawing;
        }

        private void FrontChartCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The back canvas reference size is taken from its current ActualHeight and
            // ActualWidth before the measure pass is stopped; the front size is taken from the
            // event's new size afterwards, and only then does the handler redraw.
            InternalUIDrawingHandler.BackCanvasReferenceHeight = InternalChart.ChartBackCanvas.ActualHeight;
            InternalUIDrawingHandler.BackCanvasReferenceWidth = InternalChart.ChartBackCanvas.ActualWidth;
            StopDrawingAndWaitForMeasurePassThreadToComplete();

            InternalUIDrawingHandler.FrontCanvasReferenceHeight = e.NewSize.Height;
            InternalUIDrawingHandler.FrontCanvasReferenceWidth = e.NewSize.Width;
            UIDrawingHandler.Redraw();
        }

        /// <summary>
        /// Sets the flag, blocks until the handler's measure-pass thread completes, then clears the
        /// flag so the next redraw is not held back. The handler can read the flag meanwhile
        /// through CanContinueDrawingCallback.
        /// </summary>
        private void StopDrawingAndWaitForMeasurePassThreadToComplete()
        {
            InternalChart.StopDrawing = true;
            InternalUIDrawingHandler.WaitForMeasurePassThreadCompletion();
            InternalChart.StopDrawing = false;
        }
       
        public event EventHandler<ChartSnapshotEventArgs> ChartSnapshotRequesting;

        /// <summary>
        /// Called when snapshot is requesting
        /// </summary>
        /// <param name="e">
        /// A event parameter containing the event specific information.
        /// </param>
        public ChartSnapshotEventArgs OnChartSnapshotRequesting(ChartSnapshotEventArgs e)
        {
            // Returns e after the subscribers have run, so they can set Handled on it; with no
            // subscribers it returns null, which the callers treat as not handled.
            EventHandler<ChartSnapshotEventArgs> handler = this.ChartSnapshotRequesting;
            if (handler != null)
            {
                handler(this, e);
                return e;
            }
            else
            {
                return default(ChartSnapshotEventArgs);
            }
        }

        public event EventHandler<ChartSnapshotEventArgs> ChartSnapshotTaken;

        /// <summary>
        /// Called when snapshot is taken
        /// </summary>
        /// <param name="e">
        /// A event parameter containing the event specific information.
        /// </param>
        public ChartSnapshotEventArgs OnChartSnapshotTaken(ChartSnapshotEventArgs e)
        {
            EventHandler<ChartSnapshotEventArgs> handler = this.ChartSnapshotTaken;
            if (handler != null)
            {
                handler(this, e);
                return e;
            }
            else
            {
                return default(ChartSnapshotEventArgs);
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        public virtual bool CopyChartToClipboard(SnapshotTypes snapshotType = SnapshotTypes.Complete)
        {
            // Margins are measured before the capture and again after it, so the taken event sees
            // the layout after GetTargetVisual has changed margins and backgrounds. A handled
            // requesting event stops the copy and returns false; a handled taken event also
            // returns false, even though the clipboard already holds the image.
            ChartSnapshotEventArgs arg = OnChartSnapshotRequesting(new ChartSnapshotEventArgs(snapshotType, GetSpacings()));

            if (arg != null && arg.Handled)
            {
                return false;
            }

            FrameworkElement targetVisual = GetTargetVisual(snapshotType);
            // Passing the target's own RenderSize makes the private CreateChartCopy take its
            // direct path, without the cover canvas.
            bool isCopied = this.GetChartOnClipboard(targetVisual, targetVisual.RenderSize);
            arg = OnChartSnapshotTaken(new ChartSnapshotEventArgs(snapshotType, GetSpacings()));

            if (arg != null && arg.Handled)
            {
                return false;
            }

            return isCopied;
        }


        /// <summary>
        /// Copy the whole chart with chart boundry.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        public virtual bool CopyChartToClipboard(Size requiredSize, SnapshotTypes snapshotType = SnapshotTypes.Complete)
        {
            // Same flow as the overload above, except the image is rendered at requiredSize; any
            // size other than the target's RenderSize goes through the cover-canvas path.
            ChartSnapshotEventArgs arg = OnChartSnapshotRequesting(new ChartSnapshotEventArgs(snapshotType, GetSpacings()));

            if (arg != null && arg.Handled)
            {
                return false;
            }

            FrameworkElement targetVisual = GetTargetVisual(snapshotType);
            bool isCopied = this.GetChartOnClipboard(targetVisual, requiredSize);
            arg = OnChartSnapshotTaken(new ChartSnapshotEventArgs(snapshotType, GetSpacings()));

            if (arg != null && arg.Handled)
            {
                return false;
            }

            return isCopied;
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        public virtual void SaveScreenshot(string filePath, ChartSavingFormat savingFormat)
        {
            // Xps and Xaml formats go to the document writer; every other format renders the base
            // border at its own size. No snapshot events are raised in either case.
            if (savingFormat == ChartSavingFormat.Xps || savingFormat == ChartSavingFormat.Xaml)
            {
                ChartSnapshotHelper.SaveChartoDocument(this, savingFormat, filePath);
            }
            else
            {
                BitmapSource chartImage = this.CreateChartCopy(this.chartBaseBorder, this.chartBaseBorder.RenderSize);
                ChartSnapshotHelper.SaveBitmapToFile(chartImage, filePath);
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        public virtual void SaveScreenshot(string filePath, ChartSavingFormat savingFormat, int height, int width)
        {
            if (savingFormat == ChartSavingFormat.Xps || savingFormat == ChartSavingFormat.Xaml)
            {
                ChartSnapshotHelper.SaveChartoDocument(this, savingFormat, filePath);
            }
            else
            {
                // Width and height are taken in the order height then width but passed to Size as
                // (width, height). The size-changed flag is set on the handler before the whole
                // control, not only the base border, is rendered at that size.
                InternalUIDrawingHandler.IsChartSizeChanged = true;
                ChartSnapshotHelper.SaveBitmapToFile(ChartSnapshotHelper.CreateChartSnapshot(this, new Size(width, height), true), filePath);
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        public BitmapSource CreateChartCopy(Size requiredSize, SnapshotTypes snapshotType = SnapshotTypes.Complete)
        {
            // Returns null when a subscriber marks either the requesting or the taken event as
            // handled; in the second case the bitmap was already made and is dropped.
            ChartSnapshotEventArgs arg = OnChartSnapshotRequesting(new ChartSnapshotEventArgs(snapshotType, GetSpacings()));

            if (arg != null && arg.Handled)
            {
                return default(BitmapSource);
            }

            FrameworkElement targetVisual = GetTargetVisual(snapshotType);
            BitmapSource chartInBitmap = this.CreateChartCopy(targetVisual, requiredSize);
            arg = OnChartSnapshotTaken(new ChartSnapshotEventArgs(snapshotType, GetSpacings()));

            if (arg != null && arg.Handled)
            {
                return default(BitmapSource);
            }

            return chartInBitmap;
        }

        private Spacing GetSpacings()
        {
            // Both rectangles are content bounds, which cover what is actually drawn rather than
            // the layout size. The front canvas content is translated into base canvas
            // coordinates: its left and top become Left and Top, while Right and Bottom are
            // distances from the parent's right and bottom edges. Example: a parent spanning
            // 0..500 and a child translated to 40..460 give Left 40 and Right 40.
            Rect parent = VisualTreeHelper.GetContentBounds(InternalChart.ChartBaseCanvas);
            Rect child = VisualTreeHelper.GetContentBounds(this.ChartFrontCanvas);

            Point topLeft = this.chartFrontCanvas.TranslatePoint(child.TopLeft, InternalChart.ChartBaseCanvas);
            Point bottomRight = this.chartFrontCanvas.TranslatePoint(child.BottomRight, InternalChart.ChartBaseCanvas);
            Rect xx = new Rect(topLeft, bottomRight);

           return new Spacing()
            {
                Left = xx.Left,
                Right = Math.Abs(parent.Right - xx.Right),
                Top = xx.Top,
                Bottom = Math.Abs(parent.Bottom - xx.Bottom)
            };
        }

        /// <summary>
        /// Copies the target visual to the clipboard with the required size.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        private bool GetChartOnClipboard(FrameworkElement targetVisual, Size requiredSize)
        {
            // The clipboard is cleared before the image is set; the method returns true whenever
            // SetImage returns without throwing.
            Clipboard.Clear();
            Clipboard.SetImage(this.CreateChartCopy(targetVisual, requiredSize));
            return true;
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        private BitmapSource CreateChartCopy(FrameworkElement targetVisual, Size requiredSize)
        {
            // When the size differs, the cover canvas is painted with an image of the base border
            // at its current size and shown, so the screen keeps its current look while the target
            // is laid out and rendered at requiredSize. The cover is collapsed again once the
            // snapshot has been taken.
            if (requiredSize != targetVisual.RenderSize)
            {
                ImageBrush imageUnderlayBrush = new ImageBrush();
                imageUnderlayBrush.ImageSource = ChartSnapshotHelper.CreateChartSnapshot(this.chartBaseBorder, this.chartBaseBorder.RenderSize, false);
                imageUnderlayBrush.Stretch = Stretch.Fill;

                this.chartBaseCanvasCover.Visibility = Visibility.Visible;
                this.chartBaseCanvasCover.Background = imageUnderlayBrush;

                // Both empty dispatcher calls wait until work queued ahead of them at Loaded
                // priority or higher has run, so the shown cover and any pending layout are
                // processed before the capture.
                targetVisual.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { })).Wait();

                targetVisual.Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(() => { }));

                // Tells the handler the chart size is changing, before the target is rendered at
                // requiredSize.
                this.InternalUIDrawingHandler.IsChartSizeChanged = true;
                BitmapSource chartSnapshot = ChartSnapshotHelper.CreateChartSnapshot(targetVisual, requiredSize, true);
                this.chartBaseCanvasCover.Visibility = Visibility.Collapsed;

                return chartSnapshot;
            }
            else
            {
                // With matching sizes the target is rendered directly at its own size, and the
                // size-changed flag is not touched.
                return ChartSnapshotHelper.CreateChartSnapshot(targetVisual, requiredSize, false);
            }
        }

        public void ResetBackgroundColor(SnapshotTypes snapshotType)
        {
            // GetTargetVisual is called for its return value, but it also applies its background
            // and margin changes before they are reset here. Only backgrounds are reset: the front
            // canvas keeps the margin GetTargetVisual set.
            FrameworkElement targetVisual = this.GetTargetVisual(snapshotType);

            if (targetVisual is Canvas)
            {
                (targetVisual as Canvas).Background = Brushes.Transparent;
                (targetVisual as Canvas).UpdateLayout();
            }
            else if (targetVisual is Border)
            {
                (targetVisual as Border).Background = Brushes.Transparent;

                Border border = (targetVisual as Border);

                // For a Border or Grid target the front canvas background is also cleared, since
                // CurvesOnly and WithoutLegend copy the base border's background onto the front
                // canvas or central grid.
                this.ChartFrontCanvas.Background = Brushes.Transparent;
                border.UpdateLayout();
            }
            else if (targetVisual is Grid)
            {
                (targetVisual as Grid).Background = Brushes.Transparent;
                Grid grid = targetVisual as Grid;
                ChartFrontCanvas.Background = Brushes.Transparent;
                grid.UpdateLayout();
            }

            // The front canvas is laid out again in every case, including a target that is none of
            // the three types.
            this.ChartFrontCanvas.UpdateLayout();
        }

        /// <summary>
        /// Get the visual need to be taken from screen based on passed snaapshot type 
        /// </summary>
        /// <param name="snapShotType">Indicates snapshot type(complete chart/ curves only/ without legend</param>
        private FrameworkElement GetTargetVisual(SnapshotTypes snapShotType)
        {
            // Each case prepares the visual before returning it, and the empty Invoke at Render
            // priority waits for pending rendering so the capture reflects these changes.
            // Complete: transparent front canvas, margin 1, returns the base border. CurvesOnly:
            // the front canvas gets the base border's background so the curves have a backdrop,
            // and is returned. WithoutLegend: margin 0, the central grid gets the background and
            // is returned. These changes stay in place after the snapshot.
            switch (snapShotType)
            {
                case SnapshotTypes.Complete:
                    this.chartFrontCanvas.Background = Brushes.Transparent;
                    this.chartFrontCanvas.Margin = new Thickness(1);
                    this.chartFrontCanvas.UpdateLayout();
                    this.chartFrontCanvas.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
                    return this.chartBaseBorder;

                case SnapshotTypes.CurvesOnly:
                    this.chartFrontCanvas.Background = this.chartBaseBorder.Background;
                    this.chartFrontCanvas.Margin = new Thickness(1);
                    this.chartFrontCanvas.UpdateLayout();
                    this.chartFrontCanvas.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));

                    return this.chartFrontCanvas;

                case SnapshotTypes.WithoutLegend:
                    this.chartFrontCanvas.Background = Brushes.Transparent;
                    this.chartFrontCanvas.Margin = new Thickness(0);
                    this.chartFrontCanvas.UpdateLayout();

                    this.ChartCentralGrid.Background = this.chartBaseBorder.Background;
                    this.ChartCentralGrid.UpdateLayout();
                    this.ChartCentralGrid.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));

                    return this.ChartCentralGrid;

                default:
                    // Any other snapshot type changes nothing and returns the base border after
                    // the render flush.
                    this.chartFrontCanvas.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));

                    return this.chartBaseBorder;
            }
        }

      

        public void Dispose()
        {
            // Calls the private overload with disposing true and suppresses finalization for this
            // instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes any later call a no-op.
            if (!disposed)
            {
                if (disposing)
                {
                    // The size-change hook and the callback are removed first, so the Clear below
                    // cannot start a redraw from a resize and the handler no longer reads the
                    // flag. Clear runs while UIDrawingHandler is still set, because its final
                    // Redraw goes through that field.
                    this.chartFrontCanvas.SizeChanged -= new SizeChangedEventHandler(this.FrontChartCanvasSizeChanged);
                    InternalUIDrawingHandler.ChartSizeChangeCallback = null;
                    Clear();
                    Axes.Clear(true);

                    // Elements are detached in the same order they were attached, before any of
                    // them is disposed.
                    foreach (IChartElement chartElement in this.GetAllChartBasicElements())
                    {
                        chartElement.OnChartDetaching();
                    }

                    if (this.UIDrawingHandler != null)
                    {
                        InternalUIDrawingHandler.Dispose();
                    }
                    if (keyboardNavigationCommands != null)
                    {
                        keyboardNavigationCommands.Dispose();
                    }

                    if (mouseNavigationCommands != null)
                    {
                        mouseNavigationCommands.Dispose();
                    }

                    if (customNavigationCommands != null)
                    {
                        customNavigationCommands.Dispose();
                    }

                    if (chartContextMenu != null)
                    {
                        chartContextMenu.Dispose();
                    }

                    if (chartLegend != null)
                    {
                        ((ILegendInternal)chartLegend).Dispose();
                    }

                    if (Axes != null)
                    {
                        Axes.Dispose();
                    }
                   
                    if (ChartZooming != null)
                    {
                        ChartZooming -= this.OnChartZooming;
                    }

                    if (ChartZoomed != null)
                    {
                        ChartZoomed -= this.OnChartZoomed;
                    }

                    if (ChartUnZoomed != null)
                    {
                        ChartUnZoomed -= this.OnChartUnZoomed;
                    }

                    if (ChartResetZoomCompleted != null)
                    {
                        ChartResetZoomCompleted -= this.OnChartResetZoomCompleted;
                    }
                    if (ChartPanned != null)
                    {
                        ChartPanned -= this.OnChartPanned;
                    }

                    if (ChartPanning != null)
                    {
                        ChartPanning -= this.OnChartPanning;
                    }
                }

                // Runs even when disposing is false. Only the public handler field becomes null;
                // InternalUIDrawingHandler is readonly and keeps its reference.
                this.UIDrawingHandler = null;
                this.disposed = true;
            }
        }

        public void UpdateRightPanelMinWidth(double minWidth)
        {
            // Sets the minimum width of the central grid's third column (index 2); the grid must
            // define at least three columns, or the indexer throws ArgumentOutOfRangeException.
            this.ChartCentralGrid.ColumnDefinitions[2].MinWidth = minWidth;
        }
    }
}
