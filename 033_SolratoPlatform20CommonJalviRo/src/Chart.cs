/*
 * Defines a WPF chart control whose configuration is held in dependency properties, so each
 * setting can be bound, styled or set in XAML. The constructor runs the generated XAML setup and
 * then hands the axis and dynamic-axis views declared there to the plotting area. All later
 * members are property registrations with their typed accessors, holding curves, points,
 * boundaries, axes, legend, zoom, selection and command settings. The list and axis defaults are
 * objects created once, when the property registers, so every Chart without its own value reads
 * the same object.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.AxisViews;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Layers;
using Solrato.Platform20.Common.JalviRo.Component.SubViews;
using System.Collections.Generic;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo
{
    /// <summary>
    /// Interaction logic for Chart.xaml
    /// </summary>
    public partial class Chart : ChartBase
    {
        public Chart()
        {
            // Area and the axis views are fields assigned by the generated XAML code, so this call
            // must come before any line that reads them; without it they are still null and the
            // assignments below fail.
            InitializeComponent();
            // The area zooms, pans and fits the axes of the axis views around it.
            Area.ZoomableXAxes = new List<Axis> { XAxisView.Axis };
            // Both vertical axes go in one list, so zooming in Y acts on the primary and the
            // secondary axis together, while X has just the one axis.
            Area.ZoomableYAxes = new List<Axis> { YAxisView.Axis, Y2AxisView.Axis };
            // The X and Y dynamic axis views are listed in a fixed X-then-Y order, and the text
            // views on the next line keep that same order.
            Area.DynamicAxes = new List<DynamicAxisView> { XDynamicAxisView, YDynamicAxisView };
            Area.DynamicAxesText = new List<DynamicAxisTextView> { XDynamicAxisText, YDynamicAxisText };
        }

        /// <summary>
        /// The default list is built once at registration and is not copied per instance, so adding
        /// curves to a chart that never had Curves assigned changes what every such chart reads;
        /// assigning a new list gives a chart its own.
        /// </summary>
        public static readonly DependencyProperty CurvesProperty =
            DependencyProperty.Register("Curves", typeof(IList<IChartCurve>),
                typeof(Chart), new PropertyMetadata(new List<IChartCurve>()));

        /// <summary>
        /// Gets or sets the curves.
        /// </summary>
        /// <value>
        /// The curves.
        /// </value>
        public IList<IChartCurve> Curves
        {
            // GetValue returns object, so the getter casts back to the registered type; the value
            // may be the shared default list described at the registration.
            get { return (IList<IChartCurve>)GetValue(CurvesProperty); }
            // Bindings, styles and XAML call SetValue on the property directly rather than going
            // through this wrapper, so logic added to this setter would not run for them; the same
            // holds for every wrapper below.
            set { SetValue(CurvesProperty, value); }
        }

        /// <summary>
        /// Report point markers use the same single default list as Curves: one object for every
        /// chart that has not been given its own.
        /// </summary>
        public static readonly DependencyProperty ReportPointMarkersProperty =
            DependencyProperty.Register("ReportPointMarkers", typeof(IList<IChartReportPoint>),
                typeof(Chart), new PropertyMetadata(new List<IChartReportPoint>()));

        /// <summary>
        /// Gets or sets the report point markers.
        /// </summary>
        /// <value>
        /// The report point markers.
        /// </value>
        public IList<IChartReportPoint> ReportPointMarkers
        {
            get { return (IList<IChartReportPoint>)GetValue(ReportPointMarkersProperty); }
            set { SetValue(ReportPointMarkersProperty, value); }
        }

        /// <summary>
        /// The registered type here is the concrete List, not IList, and SetValue checks values
        /// against it, so assigning any other IList implementation throws an ArgumentException.
        /// </summary>
        public static readonly DependencyProperty CalculatedCurvesProperty =
            DependencyProperty.Register("CalculatedCurves", typeof(List<ICalculatedCurve>),
                typeof(Chart), new PropertyMetadata(new List<ICalculatedCurve>()));

        /// <summary>
        /// The wrapper uses List as well, so callers get List members such as AddRange without
        /// casting.
        /// </summary>
        public List<ICalculatedCurve> CalculatedCurves
        {
            get { return (List<ICalculatedCurve>)GetValue(CalculatedCurvesProperty); }
            set { SetValue(CalculatedCurvesProperty, value); }
        }

        /// <summary>
        /// XyCurves, like CalculatedCurves, is registered as a concrete List and accepts only List
        /// values or subclasses of List.
        /// </summary>
        public static readonly DependencyProperty XyCurvesProperty =
            DependencyProperty.Register("XyCurves", typeof(List<IXyCurve>),
                typeof(Chart), new PropertyMetadata(new List<IXyCurve>()));

        public List<IXyCurve> XyCurves
        {
            get { return (List<IXyCurve>)GetValue(XyCurvesProperty); }
            set { SetValue(XyCurvesProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so charts draw their calculated curves without the priority filtering
        /// unless this is turned on.
        /// </summary>
        public static readonly DependencyProperty BackgroundPriorityDrawingCalculatedCurvesProperty =
            DependencyProperty.Register("BackgroundPriorityDrawingCalculatedCurves", typeof(bool),
                typeof(Chart), new PropertyMetadata(false));

        /// <summary>
        /// Only draw the calculated curves with greater priority based on the context.  This is used for search speed and report point
        /// detection speed.  
        /// </summary>
        public bool BackgroundPriorityDrawingCalculatedCurves
        {
            // The cast to bool cannot meet null here, because the metadata supplies false and
            // SetValue rejects values that are not bool.
            get { return (bool)GetValue(BackgroundPriorityDrawingCalculatedCurvesProperty); }
            set { SetValue(BackgroundPriorityDrawingCalculatedCurvesProperty, value); }
        }

        /// <summary>
        /// The title text defaults to null, and the separate ChartTitleVisible flag holds whether
        /// the title is shown.
        /// </summary>
        public static readonly DependencyProperty ChartTitleTextProperty =
            DependencyProperty.Register("ChartTitleText", typeof(string),
                typeof(Chart), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the chart title.
        /// </summary>
        /// <value>
        /// The chart title.
        /// </value>
        public string ChartTitleText
        {
            get { return (string)GetValue(ChartTitleTextProperty); }
            set { SetValue(ChartTitleTextProperty, value); }
        }

        /// <summary>
        /// The chart title visible property
        /// </summary>
        public static readonly DependencyProperty ChartTitleVisibleProperty =
            DependencyProperty.Register("ChartTitleVisible", typeof(bool),
                typeof(Chart), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; it is independent of ChartTitleText, so setting a title leaves this
        /// flag unchanged.
        /// </summary>
        public bool ChartTitleVisible
        {
            get { return (bool)GetValue(ChartTitleVisibleProperty); }
            set { SetValue(ChartTitleVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so zooming and scrolling are not blocked until the flag is set.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.Register("IsLocked", typeof(bool),
                typeof(Chart), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether this chart is locked and the zooming / scrolling of the chart is prevented.
        /// </summary>
        /// <value>
        /// <c>true</c> if this chart is locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        /// <summary>
        /// Defaults to false; IsLockable and IsLocked are stored separately, and neither value is
        /// derived from the other in this class.
        /// </summary>
        public static readonly DependencyProperty IsLockableProperty =
            DependencyProperty.Register("IsLockable", typeof(bool),
                typeof(Chart), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether this chart is lockable.  If true, then a lock icon will appear in the top right corner of the chart.  
        /// When clicked, no user editing can be done on the chart.
        /// </summary>
        /// <value>
        /// <c>true</c> if this chart is lockable; otherwise, <c>false</c>.
        /// </value>
        public bool IsLockable
        {
            get { return (bool)GetValue(IsLockableProperty); }
            set { SetValue(IsLockableProperty, value); }
        }

        /// <summary>
        /// Each of the four single boundaries defaults to null, so an unset side has no boundary
        /// object.
        /// </summary>
        public static readonly DependencyProperty LeftBoundaryProperty =
            DependencyProperty.Register("LeftBoundary", typeof(IChartBoundary),
                typeof(Chart), new PropertyMetadata(null));
        /// <summary>
        /// Left Boundary
        /// </summary>
        public IChartBoundary LeftBoundary
        {
            get { return (IChartBoundary)GetValue(LeftBoundaryProperty); }
            set { SetValue(LeftBoundaryProperty, value); }
        }

        public static readonly DependencyProperty RightBoundaryProperty =
            DependencyProperty.Register("RightBoundary", typeof(IChartBoundary),
                typeof(Chart), new PropertyMetadata(null));
        /// <summary>
        /// Right boundary
        /// </summary>
        public IChartBoundary RightBoundary
        {
            get { return (IChartBoundary)GetValue(RightBoundaryProperty); }
            set { SetValue(RightBoundaryProperty, value); }
        }

        public static readonly DependencyProperty TopBoundaryProperty =
            DependencyProperty.Register("TopBoundary", typeof(IChartBoundary),
                typeof(Chart), new PropertyMetadata(null));
        /// <summary>
        /// Top Boundary
        /// </summary>
        public IChartBoundary TopBoundary
        {
            get { return (IChartBoundary)GetValue(TopBoundaryProperty); }
            set { SetValue(TopBoundaryProperty, value); }
        }

        public static readonly DependencyProperty BottomBoundaryProperty =
            DependencyProperty.Register("BottomBoundary", typeof(IChartBoundary),
                typeof(Chart), new PropertyMetadata(null));
        /// <summary>
        /// Bottom boundary
        /// </summary>
        public IChartBoundary BottomBoundary
        {
            get { return (IChartBoundary)GetValue(BottomBoundaryProperty); }
            set { SetValue(BottomBoundaryProperty, value); }
        }

        /// <summary>
        /// Boundaries the text box visible property.
        /// </summary>
        public static readonly DependencyProperty BoundaryTextBoxVisibleProperty =
            DependencyProperty.Register("BoundaryTextBoxVisible", typeof(bool),
                typeof(Chart), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; it is stored apart from the four boundary values and does not check
        /// whether any of them is set.
        /// </summary>
        public bool BoundaryTextBoxVisible
        {
            get { return (bool)GetValue(BoundaryTextBoxVisibleProperty); }
            set { SetValue(BoundaryTextBoxVisibleProperty, value); }
        }

        /// <summary>
        /// The DefaultChartAxis created here is one instance, shared as the default by every chart
        /// that has not set its own LeftAxis.
        /// </summary>
        public static readonly DependencyProperty LeftAxisProperty =
            DependencyProperty.Register("LeftAxis", typeof(IChartAxis),
                typeof(Chart), new PropertyMetadata(new DefaultChartAxis()));

        public IChartAxis LeftAxis
        {
            get { return (IChartAxis)GetValue(LeftAxisProperty); }
            set { SetValue(LeftAxisProperty, value); }
        }

        /// <summary>
        /// RightAxis has its own DefaultChartAxis instance, distinct from the left one but likewise
        /// shared by all charts that use the default.
        /// </summary>
        public static readonly DependencyProperty RightAxisProperty =
            DependencyProperty.Register("RightAxis", typeof(IChartAxis),
                typeof(Chart), new PropertyMetadata(new DefaultChartAxis()));

        public IChartAxis RightAxis
        {
            get { return (IChartAxis)GetValue(RightAxisProperty); }
            set { SetValue(RightAxisProperty, value); }
        }

        /// <summary>
        /// BottomAxis follows the same pattern, with one shared default instance of its own.
        /// </summary>
        public static readonly DependencyProperty BottomAxisProperty =
            DependencyProperty.Register("BottomAxis", typeof(IChartAxis),
                typeof(Chart), new PropertyMetadata(new DefaultChartAxis()));

        public IChartAxis BottomAxis
        {
            get { return (IChartAxis)GetValue(BottomAxisProperty); }
            set { SetValue(BottomAxisProperty, value); }
        }

        /// <summary>
        /// The top dynamic axis comes as a pair: this IChartAxis value plus the IDynamicAxis value
        /// registered next, and both default to null.
        /// </summary>
        public static readonly DependencyProperty TopDynamicChartAxisProperty =
           DependencyProperty.Register("TopDynamicChartAxis", typeof(IChartAxis),
               typeof(Chart), new PropertyMetadata(null));

        public IChartAxis TopDynamicChartAxis
        {
            get { return (IChartAxis)GetValue(TopDynamicChartAxisProperty); }
            set { SetValue(TopDynamicChartAxisProperty, value); }
        }

        public static readonly DependencyProperty TopDynamicAxisProperty =
            DependencyProperty.Register("TopDynamicAxis", typeof(IDynamicAxis),
                typeof(Chart), new PropertyMetadata(null));

        public IDynamicAxis TopDynamicAxis
        {
            get { return (IDynamicAxis)GetValue(TopDynamicAxisProperty); }
            set { SetValue(TopDynamicAxisProperty, value); }
        }

        /// <summary>
        /// The left side repeats the top pattern, with an IChartAxis value here and an IDynamicAxis
        /// value below, both null until set.
        /// </summary>
        public static readonly DependencyProperty LeftDynamicChartAxisProperty =
           DependencyProperty.Register("LeftDynamicChartAxis", typeof(IChartAxis),
               typeof(Chart), new PropertyMetadata(null));

        public IChartAxis LeftDynamicChartAxis
        {
            get { return (IChartAxis)GetValue(LeftDynamicChartAxisProperty); }
            set { SetValue(LeftDynamicChartAxisProperty, value); }
        }

        public static readonly DependencyProperty LeftDynamicAxisProperty =
            DependencyProperty.Register("LeftDynamicAxis", typeof(IDynamicAxis),
                typeof(Chart), new PropertyMetadata(null));

        public IDynamicAxis LeftDynamicAxis
        {
            get { return (IDynamicAxis)GetValue(LeftDynamicAxisProperty); }
            set { SetValue(LeftDynamicAxisProperty, value); }
        }

        /// <summary>
        /// Defaults to Hidden, so a chart has no legend position unless one is chosen.
        /// </summary>
        public static readonly DependencyProperty LegendPositionProperty =
            DependencyProperty.Register("LegendPosition", typeof(ChartLegendPosition),
                typeof(Chart), new PropertyMetadata(ChartLegendPosition.Hidden));

        public ChartLegendPosition LegendPosition
        {
            get { return (ChartLegendPosition)GetValue(LegendPositionProperty); }
            set { SetValue(LegendPositionProperty, value); }
        }

        /// <summary>
        /// The legend is any FrameworkElement supplied by the caller, and it is null by default.
        /// </summary>
        public static readonly DependencyProperty LegendProperty =
            DependencyProperty.Register("Legend", typeof(FrameworkElement),
                typeof(Chart), new PropertyMetadata(null));

        public FrameworkElement Legend
        {
            get { return (FrameworkElement)GetValue(LegendProperty); }
            set { SetValue(LegendProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so its default is the default value of ChartZooming for its
        /// type rather than a created object.
        /// </summary>
        public static readonly DependencyProperty ZoomingProperty =
            DependencyProperty.Register("Zooming", typeof(ChartZooming),
                typeof(Chart));

        public ChartZooming Zooming
        {
            get { return (ChartZooming)GetValue(ZoomingProperty); }
            set { SetValue(ZoomingProperty, value); }
        }

        /// <summary>
        /// Defaults to ToggleOnClick when no other mode is set.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(ChartSelectionMode),
                typeof(Chart), new PropertyMetadata(ChartSelectionMode.ToggleOnClick));

        public ChartSelectionMode SelectionMode
        {
            get { return (ChartSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// BindsTwoWayByDefault means a binding on SelectedCurves that gives no Mode writes changes
        /// back to its source; the default list is again one shared instance.
        /// </summary>
        public static readonly DependencyProperty SelectedCurvesProperty =
            DependencyProperty.Register("SelectedCurves", typeof(IList<IChartCurve>),
                typeof(Chart), new FrameworkPropertyMetadata(new List<IChartCurve>(),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IList<IChartCurve> SelectedCurves
        {
            get { return (IList<IChartCurve>)GetValue(SelectedCurvesProperty); }
            set { SetValue(SelectedCurvesProperty, value); }
        }

        /// <summary>
        /// CurveRanges is registered as a concrete List, so a value of another IList type is
        /// rejected by SetValue.
        /// </summary>
        public static readonly DependencyProperty CurveRangesProperty =
            DependencyProperty.Register("CurveRanges", typeof(List<ICurveRange>),
                typeof(Chart), new PropertyMetadata(new List<ICurveRange>()));

        public List<ICurveRange> CurveRanges
        {
            get { return (List<ICurveRange>)GetValue(CurveRangesProperty); }
            set { SetValue(CurveRangesProperty, value); }
        }

        /// <summary>
        /// ReferenceLine and Crosshair below both default to null, meaning none is set until a
        /// value is assigned.
        /// </summary>
        public static readonly DependencyProperty ReferenceLineProperty =
            DependencyProperty.Register("ReferenceLine", typeof(ChartReferenceLine),
                typeof(Chart), new PropertyMetadata(null));

        public ChartReferenceLine ReferenceLine
        {
            get { return (ChartReferenceLine)GetValue(ReferenceLineProperty); }
            set { SetValue(ReferenceLineProperty, value); }
        }

        public static readonly DependencyProperty CrosshairProperty =
            DependencyProperty.Register("Crosshair", typeof(ChartCrosshair),
                typeof(Chart), new PropertyMetadata(null));

        public ChartCrosshair Crosshair
        {
            get { return (ChartCrosshair)GetValue(CrosshairProperty); }
            set { SetValue(CrosshairProperty, value); }
        }

        /// <summary>
        /// LeftPoints and RightPoints each hold one default list, shared by every chart that has
        /// not assigned its own.
        /// </summary>
        public static readonly DependencyProperty LeftPointsProperty =
            DependencyProperty.Register("LeftPoints", typeof(IList<IChartPoint>),
                typeof(Chart), new PropertyMetadata(new List<IChartPoint>()));

        public IList<IChartPoint> LeftPoints
        {
            get { return (IList<IChartPoint>)GetValue(LeftPointsProperty); }
            set { SetValue(LeftPointsProperty, value); }
        }

        public static readonly DependencyProperty RightPointsProperty =
            DependencyProperty.Register("RightPoints", typeof(IList<IChartPoint>),
                typeof(Chart), new PropertyMetadata(new List<IChartPoint>()));

        public IList<IChartPoint> RightPoints
        {
            get { return (IList<IChartPoint>)GetValue(RightPointsProperty); }
            set { SetValue(RightPointsProperty, value); }
        }

        /// <summary>
        /// SelectedPoints binds two-way by default, in the same way as SelectedCurves, so selection
        /// changes reach a bound source without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedPointsProperty =
            DependencyProperty.Register("SelectedPoints", typeof(IList<IChartPoint>),
                typeof(Chart), new FrameworkPropertyMetadata(new List<IChartPoint>(),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ));

        public IList<IChartPoint> SelectedPoints
        {
            get { return (IList<IChartPoint>)GetValue(SelectedPointsProperty); }
            set { SetValue(SelectedPointsProperty, value); }
        }

        /// <summary>
        /// This list is separate from the four single boundary properties above; values set there
        /// do not appear in this list in this class.
        /// </summary>
        public static readonly DependencyProperty BoundaryLinesProperty =
            DependencyProperty.Register("BoundaryLines", typeof(List<IChartBoundary>),
                typeof(Chart), new PropertyMetadata(new List<IChartBoundary>()));

        public List<IChartBoundary> BoundaryLines
        {
            get { return (List<IChartBoundary>)GetValue(BoundaryLinesProperty); }
            set { SetValue(BoundaryLinesProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so bitmap caching is off unless it is turned on.
        /// </summary>
        public static readonly DependencyProperty UseBitmapCacheProperty =
            DependencyProperty.Register("UseBitmapCache", typeof(bool),
                typeof(Chart), new PropertyMetadata(false));

        public bool UseBitmapCache
        {
            get { return (bool)GetValue(UseBitmapCacheProperty); }
            set { SetValue(UseBitmapCacheProperty, value); }
        }

        /// <summary>
        /// Top Left Command property
        /// </summary>

        public static readonly DependencyProperty TopLeftCommandProperty =
            DependencyProperty.Register("TopLeftCommand", typeof(System.Windows.Input.ICommand),
                typeof(Chart));

        /// <summary>
        /// Registered without metadata, so a chart has no command (null) until one is assigned or
        /// bound.
        /// </summary>
        public System.Windows.Input.ICommand TopLeftCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(TopLeftCommandProperty); }
            set { SetValue(TopLeftCommandProperty, value); }
        }

        /// <summary>
        /// Defaults to false and is stored on its own; assigning TopLeftCommand does not change it
        /// in this class, so both are set separately.
        /// </summary>
        public static readonly DependencyProperty HasTopLeftCommandProperty =
        DependencyProperty.Register("HasTopLeftCommand", typeof(bool),
        typeof(Chart), new PropertyMetadata(false));

        public bool HasTopLeftCommand
        {
            get { return (bool)GetValue(HasTopLeftCommandProperty); }
            set { SetValue(HasTopLeftCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dynamic layers.
        /// </summary>
        /// <value>
        /// The dynamic layers.
        /// </value>
        public List<IDynamicChartLayer> DynamicLayers
        {
            // The wrapper sits above its registration field; static fields are initialized before
            // any instance can call this getter, so the order in the class does not matter.
            get { return (List<IDynamicChartLayer>)GetValue(DynamicLayersProperty); }
            set { SetValue(DynamicLayersProperty, value); }
        }
        /// <summary>
        /// Registered as a concrete List with a single default instance, as with the other list
        /// properties.
        /// </summary>
        public static readonly DependencyProperty DynamicLayersProperty =
           DependencyProperty.Register("DynamicLayers", typeof(List<IDynamicChartLayer>),
               typeof(Chart), new PropertyMetadata(new List<IDynamicChartLayer>()));
    }
}
