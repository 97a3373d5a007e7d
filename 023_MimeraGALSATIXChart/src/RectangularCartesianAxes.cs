/*
 * Draws a chart's rectangular axes on the back canvas: up to six axes (left, second left, right,
 * second right, top, bottom), each with its axis line, major and minor tick marks, grid lines and
 * tick labels. UpdateAxesInformation and the two UpdateSecond…Information methods store the axes
 * and subscribe to their style events, and those events lead back to Redraw. A measure pass
 * (MeasureRequiredSizeForAxes, then UpdateBoundaryValue) reads the placement rectangle, fetches
 * tick collections for each axis and works out the label space. From that label space it reports a
 * margin thickness to the back canvas controller. ArrangePass then rebuilds every visual from the
 * fields the measure pass stored, so arranging without a fresh measure draws stale ticks and
 * offsets. Clicks on the element raise AxisClicked for the axis under the mouse or, on a double
 * click, open a scale dialog.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/Summary/*'/>
    public sealed class RectangularCartesianAxes : BackCanvasDrawing, IRectangularCartesianAxesInternal
    {
        #region property modifiers

        /// <summary>
        /// Sets whether to AllowRedraw on property changes
        /// </summary>
        private bool AllowRedraw
        {
            // Acts only when the value actually changes, and switching back to true triggers one
            // Redraw. The all-axes grid handlers use this to batch their per-axis pen updates:
            // each pen assignment raises AxesPropertyChanged, which is ignored while allowRedraw
            // is false, and the single redraw comes when it is set back to true.
            set
            {
                // Setting true while already true returns here, so it does not force an extra
                // redraw.
                if(allowRedraw == value)
                    return;

                allowRedraw = value;

                if (allowRedraw)
                {
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Sets whether to update manual axis
        /// </summary>
        private bool IsManualUpdate
        {
            // Write-only and without a backing field: it pushes the flag to each axis that is
            // currently set and skips null ones. CurvePropertyChanged raises it around the min/max
            // recomputation and lowers it afterwards.
            set
            {
                if (this.RightAxis != null)
                    this.RightAxis.IsManualUpdate = value;
                if (this.LeftAxis != null)
                    this.LeftAxis.IsManualUpdate = value;
                if (this.TopAxis != null)
                    this.TopAxis.IsManualUpdate = value;
                if (this.BottomAxis != null)
                    this.BottomAxis.IsManualUpdate = value;
                if (this.SecondRightAxis != null)
                    this.SecondRightAxis.IsManualUpdate = value;
                if (this.SecondLeftAxis != null)
                    this.SecondLeftAxis.IsManualUpdate = value;
            }
        }

        #endregion

        /// <summary>
        /// Set to 2 in the constructor. It is the pixel gap used in both label size estimates
        /// (times 5 when labels are visible, times 2 when hidden) and label positions.
        /// </summary>
        private readonly int marginBetweenLabelAndTick;

        /// <summary>
        /// False until the constructor's AllowRedraw = true. Only AxesPropertyChanged checks it;
        /// TickPropertyChanged redraws regardless of this flag.
        /// </summary>
        private bool allowRedraw;

        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/BottomAxis/*'/>
        public AxisInformation BottomAxis { get; private set; }

        /// <summary>
        /// Tick collections for the bottom axis, filled by MeasureRequiredSizeForAxes from
        /// GetAllTicks (index 0 major, index 1 minor). They are read by size estimation and by
        /// ArrangePass's DrawTicks.
        /// </summary>
        private TickControl.Tick bottomMajorTick;
        /// <summary>
        /// Minor counterpart of bottomMajorTick, taken from index 1 of the bottom axis GetAllTicks
        /// result.
        /// </summary>
        private TickControl.Tick bottomMinorTick;

        /// <summary>
        /// Assigned in OnChartAttached and reset to null in OnChartDetaching; Redraw does nothing
        /// while it is null.
        /// </summary>
        private IChartControlInternal chart;
        /// <summary>
        /// Can be null even while attached, if the chart's DrawingHandler is not an
        /// IUIDrawingHandlerInternal. The measure, arrange and boundary methods return early in
        /// that case.
        /// </summary>
        private IUIDrawingHandlerInternal drawingHandler;

        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/LeftAxis/*'/>
        public AxisInformation LeftAxis { get; private set; }

        /// <summary>
        /// Gets the second left axis.
        /// </summary>
        public AxisInformation SecondLeftAxis { get; private set; }

        /// <summary>
        /// Gets the second right axis.
        /// </summary>
        public AxisInformation SecondRightAxis { get; private set; }

        /// <summary>
        /// Left axis tick collections (index 0 major, index 1 minor), refreshed each
        /// MeasureRequiredSizeForAxes while LeftAxis is set.
        /// </summary>
        private TickControl.Tick leftMajorTick;
        private TickControl.Tick leftMinorTick;
        /// <summary>
        /// The second-left and second-right tick fields are filled from GetAllTicks with
        /// PlacementPosition.Left and PlacementPosition.Right respectively, the same positions the
        /// primary axes use.
        /// </summary>
        private TickControl.Tick secondLeftMinorTick;
        private TickControl.Tick secondLeftMajorTick;
        private TickControl.Tick secondRightMinorTick;
        private TickControl.Tick secondRightMajorTick;

        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/PlacementLevelLocation/*'/>
        private BackCanvasDrawingLevelLocation placementLevelLocation;
        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/RightAxis/*'/>
        public AxisInformation RightAxis { get; private set; }
        /// <summary>
        /// Right axis tick collections, refreshed each measure while RightAxis is set.
        /// </summary>
        private TickControl.Tick rightMajorTick;
        private TickControl.Tick rightMinorTick;


        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/TopAxis/*'/>
        public AxisInformation TopAxis { get; private set; }

        /// <summary>
        /// Top axis tick collections, refreshed each measure while TopAxis is set.
        /// </summary>
        private TickControl.Tick topMajorTick;
        private TickControl.Tick topMinorTick;

        /// <summary>
        /// Backing value for IDrawingElement.ZIndex; it starts at 0.
        /// </summary>
        private int zIndex;

        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/AllAxesMajorGridLineStyle/*'/>
        public LineStyle AllAxesMajorGridLineStyle { get; set; }
        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/AllAxesMinorGridLineStyle/*'/>
        public LineStyle AllAxesMinorGridLineStyle { get; set; }

        /// <summary>
        /// Width needed by the second left axis's labels, set in UpdateBoundaryValue. Both left
        /// axis lines, their ticks and their labels are shifted left by this amount, and the bottom
        /// and top axis lines are extended left by it.
        /// </summary>
        double mSecondLeftAxisLabelSpace;

        /// <summary>
        /// Width needed by the second right axis's labels, set in UpdateBoundaryValue. The
        /// right-hand axis lines, ticks and labels shift right by it, and the horizontal axis lines
        /// are extended right by it.
        /// </summary>
        double mSecondRightAxisLabelSpace;

        /// <summary>
        /// Width needed by the primary left axis's labels, set in UpdateBoundaryValue. It is 0 when
        /// the left axis is absent or hidden, and the right-side unit label margin helpers branch
        /// on that zero.
        /// </summary>
        double mFirstLeftAxisLabelSpace;

        // The amount of additional space the second left axis would require.
        private const double SECOND_LEFT_AXIS_EXTRA_WIDTH = 25;

        /// <include file='XmlDoc.xml' path='docs/members[@name="RectangularCartesianAxes"]/AllowDisplayingScaleDialog/*'/>
        public bool AllowDisplayingScaleDialog { get; set; }

        /// <summary>
        /// Passed to every line visual built in ArrangePass and DrawTicks, so a change only takes
        /// effect at the next arrange.
        /// </summary>
        private double hitArea;

        /// <summary>
        /// Determines if the object has been disposed off.
        /// </summary>
        private Boolean disposed;

        /// <summary>
        /// Gets or sets the HitArea property. This property determines the hit area around the line.
        /// This can be used to configure increase in hit area when a user has to select the line.
        /// </summary>
        public double HitArea
        {
            // No validation is applied; the value is used as-is when visuals are next rebuilt.
            get { return this.hitArea; }
            set { this.hitArea = value; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangularCartesianAxes"/> class.
        /// </summary>
        public RectangularCartesianAxes()
            : base()
        {
            ((IDrawingAxisElement)this).CanUpdateAxisMinMax = false;

            this.SnapsToDevicePixels = true; // Ensures WPF adjusts the drawing so that it is aligned with the device pixel grid.
            this.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased); // Ensures that edges are not antialiased. 
            this.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display); // Ensures that text is displayed crisply

            // The gap between a tick end and its label; the size and position helpers read it and
            // nothing changes it after construction.
            marginBetweenLabelAndTick = 2;

            // Default shared grid styles: dark gray 1.2 for minor and black 1.5 for major.
            // OnChartAttached subscribes to the instances held at that moment, and
            // OnChartDetaching unsubscribes from the instances held then.
            AllAxesMinorGridLineStyle = new LineStyle { Visibility = true, Pen = new Pen(Brushes.DarkGray, 1.2) };
            AllAxesMajorGridLineStyle = new LineStyle { Visibility = true, Pen = new Pen(Brushes.Black, 1.5) };

            // allowRedraw starts false, so this assignment goes through the setter and calls
            // Redraw, which does nothing because chart is still null here.
            AllowRedraw = true;

            AllowDisplayingScaleDialog = true;

            // No extra hit tolerance is added around lines by default.
            hitArea = 0;
        }


        #region IChartElement Members

        /// <summary>
        /// Gets the Chart control to which the object is attached.
        /// </summary>
        public IChartControl Chart
        {
            // Returns the same instance stored by OnChartAttached, typed as the public interface;
            // it is null before attaching and after detaching.
            get { return chart; }
        }

        /// <summary>
        /// The chart must implement IChartControlInternal, otherwise an InvalidCastException is
        /// thrown before any subscription is made. The drawing handler cast is allowed to fail,
        /// leaving drawingHandler null so that measure and arrange do nothing.
        /// </summary>
        void IChartElement.OnChartAttached(IChartControl chartControl)
        {
            chart = chartControl as IChartControlInternal;

            if (chart == null)
                throw new InvalidCastException("IChartControl does not contain IChartControlInternal");

            drawingHandler = chartControl.DrawingHandler as IUIDrawingHandlerInternal;

            // CurveBase.CurvePropertyChanged is a static event, so after this line it keeps a
            // reference to this instance until OnChartDetaching removes the handler.
            CurveBase.CurvePropertyChanged += CurvePropertyChanged;

            this.AllAxesMinorGridLineStyle.PropertyChanged += AllAxesMinorGridLineStylePropertyChanged;
            this.AllAxesMajorGridLineStyle.PropertyChanged += AllAxesMajorGridLineStylePropertyChanged;

            // The element is placed on the chart's back canvas, where ArrangePass adds its visuals
            // as Children.
            chart.ChartBackCanvas.Children.Add(this);

        }
        /// <summary>
        /// Undoes OnChartAttached in reverse. It dereferences chart without a check, so it must
        /// only follow a successful attach. The per-axis style subscriptions made by
        /// AttachEventHandlers are removed here as well.
        /// </summary>
        void IChartElement.OnChartDetaching()
        {
            DetachEvents(LeftAxis);
            DetachEvents(RightAxis);
            DetachEvents(TopAxis);
            DetachEvents(BottomAxis);
            DetachEvents(SecondLeftAxis);
            DetachEvents(SecondRightAxis);

            CurveBase.CurvePropertyChanged -= CurvePropertyChanged;

            this.AllAxesMinorGridLineStyle.PropertyChanged -= AllAxesMinorGridLineStylePropertyChanged;
            this.AllAxesMajorGridLineStyle.PropertyChanged -= AllAxesMajorGridLineStylePropertyChanged;

            // Removes the element from the back canvas before the references are dropped.
            chart.ChartBackCanvas.Children.Remove(this);

            chart = null;
            drawingHandler = null;
        }

        /// <summary>
        /// Must mirror AttachEventHandlers exactly, handler for handler, or style changes keep
        /// reaching this instance. A null axis is ignored, so any of the six axis slots can be
        /// passed unconditionally.
        /// </summary>
        private void DetachEvents(AxisInformation axisParam)
        {
            if (axisParam == null)
                return;

            axisParam.MajorTickLabelStyle.PropertyChanged -= AxesPropertyChanged;
            axisParam.MinorTickLabelStyle.PropertyChanged -= AxesPropertyChanged;

            axisParam.AxisStyle.PropertyChanged -= AxesPropertyChanged;

            axisParam.MajorTickStyle.PropertyChanged -= TickPropertyChanged;
            axisParam.MinorTickStyle.PropertyChanged -= TickPropertyChanged;

            axisParam.MajorGridLineStyle.PropertyChanged -= AxesPropertyChanged;
            axisParam.MinorGridLineStyle.PropertyChanged -= AxesPropertyChanged;

            axisParam.CustomTicksChanged -= AxesPropertyChanged;
        }

        /// <summary>
        /// Copies only the Pen of AllAxesMajorGridLineStyle into each set axis's
        /// MajorGridLineStyle. Redraw is switched off during the copies and back on at the end,
        /// which yields one redraw instead of one per axis.
        /// </summary>
        void AllAxesMajorGridLineStylePropertyChanged(object sender, EventArgs e)
        {
            AllowRedraw = false;

            if (LeftAxis != null)
                this.UpdateProperties(LeftAxis, "AllAxesMajorGridLineStyle");
            if (RightAxis != null)
                this.UpdateProperties(RightAxis, "AllAxesMajorGridLineStyle");
            if (TopAxis != null)
                this.UpdateProperties(TopAxis, "AllAxesMajorGridLineStyle");
            if (BottomAxis != null)
                this.UpdateProperties(BottomAxis, "AllAxesMajorGridLineStyle");
            if (SecondLeftAxis != null)
                this.UpdateProperties(SecondLeftAxis, "AllAxesMajorGridLineStyle");
            if (SecondRightAxis != null)
                this.UpdateProperties(SecondRightAxis, "AllAxesMajorGridLineStyle");

            AllowRedraw = true;
        }

        /// <summary>
        /// Same batching as the major variant, but copies the minor pen into each set axis's
        /// MinorGridLineStyle.
        /// </summary>
        void AllAxesMinorGridLineStylePropertyChanged(object sender, EventArgs e)
        {
            AllowRedraw = false;

            if (LeftAxis != null)
                this.UpdateProperties(LeftAxis, "AllAxesMinorGridLineStyle");
            if (RightAxis != null)
                this.UpdateProperties(RightAxis, "AllAxesMinorGridLineStyle");
            if (TopAxis != null)
                this.UpdateProperties(TopAxis, "AllAxesMinorGridLineStyle");
            if (BottomAxis != null)
                this.UpdateProperties(BottomAxis, "AllAxesMinorGridLineStyle");
            if (SecondLeftAxis != null)
                this.UpdateProperties(SecondLeftAxis, "AllAxesMinorGridLineStyle");
            if (SecondRightAxis != null)
                this.UpdateProperties(SecondRightAxis, "AllAxesMinorGridLineStyle");

            AllowRedraw = true;
        }

        /// <summary>
        /// Any styleType other than the exact minor string takes the major branch. Pen is a
        /// reference type, so after this call every updated axis holds the same Pen object as the
        /// shared style.
        /// </summary>
        void UpdateProperties(AxisInformation axisInfo, string styleType)
        {
            if (axisInfo == null)
                return;

            if (styleType == "AllAxesMinorGridLineStyle")
                axisInfo.MinorGridLineStyle.Pen = this.AllAxesMinorGridLineStyle.Pen;
            else
                axisInfo.MajorGridLineStyle.Pen = this.AllAxesMajorGridLineStyle.Pen;

        }

        /// <summary>
        /// Each call adds another set of handlers, so it is paired with DetachEvents on the
        /// outgoing axis in UpdateAxesInformation. Tick style changes go to TickPropertyChanged,
        /// and label, axis line, grid and custom tick changes go to AxesPropertyChanged.
        /// </summary>
        private void AttachEventHandlers(AxisInformation axisName)
        {
            if (axisName == null)
                return;

            axisName.MajorTickLabelStyle.PropertyChanged += AxesPropertyChanged;
            axisName.MinorTickLabelStyle.PropertyChanged += AxesPropertyChanged;

            axisName.AxisStyle.PropertyChanged += AxesPropertyChanged;

            axisName.MajorTickStyle.PropertyChanged += TickPropertyChanged;
            axisName.MinorTickStyle.PropertyChanged += TickPropertyChanged;

            axisName.MajorGridLineStyle.PropertyChanged += AxesPropertyChanged;
            axisName.MinorGridLineStyle.PropertyChanged += AxesPropertyChanged;

            axisName.CustomTicksChanged += AxesPropertyChanged;
        }

        /// <summary>
        /// Chooses how much to rebuild from the kind of tick property that changed. Pen, Visibility
        /// and TickPlacement redraw this element only. Length and Precision redraw the whole chart
        /// through its drawing handler. Interval re-measures, because tick positions come from
        /// GetAllTicks, and then re-arranges. Any other property type is ignored.
        /// </summary>
        private void TickPropertyChanged(object sender, TickPropertyChangedEventArgs e)
        {
            switch (e.PropertyType)
            {
                case PropertyType.Pen:
                    Redraw();
                    break;
                case PropertyType.Length:
                    // required to redraw the front canvas
                    this.Chart.DrawingHandler.Redraw();
                    break;
                case PropertyType.Precision:
                    // required to redraw the front canvas
                    this.Chart.DrawingHandler.Redraw();
                    break;
                // Tick spacing changes the tick collections themselves, so MeasurePass must run
                // again to fetch new ones before ArrangePass draws them.
                case PropertyType.Interval:
                    ((IDrawingElement)this).MeasurePass();
                    ((IDrawingElement)this).ArrangePass();
                    break;
                case PropertyType.Visibility:
                    Redraw();
                    break;
                case PropertyType.TickPlacement:
                    Redraw();
                    break;
            }
        }

        /// <summary>
        /// Skipped while allowRedraw is false, which is how the all-axes grid handlers avoid one
        /// redraw per axis.
        /// </summary>
        private void AxesPropertyChanged(object sender, EventArgs e)
        {
            if (allowRedraw)
                Redraw();
        }

        /// <summary>
        /// Reacts only to the two unit-name notifications from any curve, since the event is
        /// static. Axes are put into manual-update mode, the axes controller recomputes global and
        /// per-axis min/max, this element re-measures, and the whole chart is redrawn before manual
        /// mode is cleared.
        /// </summary>
        private void CurvePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((e.PropertyName == "YAxisUnitNameUpdated") || (e.PropertyName == "XAxisUnitNameUpdated"))
            {
                this.IsManualUpdate = true;

                this.Chart.DrawingHandler.ChartAxesController.UpdateAllAxisGlobalMinMax(true);
                this.Chart.DrawingHandler.ChartAxesController.UpdateAllAxisMinMaxValues();

                ((IDrawingElement)this).MeasurePass();
                this.Chart.DrawingHandler.Redraw();

                this.IsManualUpdate = false;
            }
        }

        /// <summary>
        /// MeasureRequiredSizeForAxes already ends by calling UpdateBoundaryValue, so the boundary
        /// is computed and pushed to the controller again here.
        /// </summary>
        void IDrawingElement.MeasurePass()
        {
            this.MeasureRequiredSizeForAxes();
            this.UpdateBoundaryValue();
        }

        /// <summary>
        /// Rebuilds every visual from state stored by the last measure pass
        /// (placementLevelLocation, tick fields and label-space fields). Axes are drawn in a fixed
        /// order: left, second left, right, bottom, top, second right. The order matters because
        /// the second-left block sets additionalSpace, which the right and second-right label
        /// margin updates read later.
        /// </summary>
        void IDrawingElement.ArrangePass()
        {
            if (drawingHandler == null)
                return;

            // Visuals are cleared before the size check, so a zero-sized front canvas leaves this
            // element empty.
            Children.Clear();

            // One list is reused for each axis line; it is cleared before each use so that points
            // from an earlier axis are not carried over.
            var tickPoints = new System.Collections.Generic.List<Point>();

            // A width or height of zero or less means no layout has produced a usable plot area
            // yet, so nothing is drawn.
            bool isFrontCanvasWidthZero = drawingHandler.FrontCanvasReferenceWidth <= 0;
            bool isFrontCanvasHeightZero = drawingHandler.FrontCanvasReferenceHeight <= 0;
            bool isFrontCanvasSizeZero = isFrontCanvasHeightZero || isFrontCanvasWidthZero;
            if (isFrontCanvasSizeZero) return;

            // Stays 0 unless a visible second left axis is drawn; it then becomes
            // SECOND_LEFT_AXIS_EXTRA_WIDTH (25), which is added to the right and second-right unit
            // label margins.
            double additionalSpace = 0;

            if (LeftAxis != null && LeftAxis.AxisStyle.Visibility)
            {
                // Left Axis vertical line
                tickPoints.Clear();

                // The vertical line is moved left by the second left axis's label space. For
                // example, BottomLeft.X = 60 and a second-left space of 30 put the line at x = 30,
                // running from the bottom edge to the top edge.
                tickPoints.Add(new Point(placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace, placementLevelLocation.BottomLeft.Y));
                tickPoints.Add(new Point(placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace, placementLevelLocation.TopRight.Y));

                Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, LeftAxis.AxisStyle, hitArea));

                // Positions the top-left unit label with a fixed left margin of 20 and a right
                // margin equal to the negated axis x plus 5. With the example above the axis x is
                // 30, giving a right margin of -(30 - 5) = -25.
                this.Chart.Axes.AxisLabels.TopLeft.Margin = new Thickness(20, 0, -((placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace) - 5), 0);

                // MinorTicks

                // forcibly setting MinorVisibility to false to make UI alignment.
                LeftAxis.MinorTickLabelStyle.Visibility = false;

                // For a left axis the grid lines run horizontally from each tick to TopRight.X.
                // textHeight is 0 because vertical axes do not use it when positioning labels.
                this.DrawTicks(PlacementPosition.Left, leftMinorTick, LeftAxis.MinorTickStyle, LeftAxis.MinorTickLabelStyle, LeftAxis.MinorGridLineStyle, placementLevelLocation.TopRight, 0);
                
                // MajorTicks
                this.DrawTicks(PlacementPosition.Left, leftMajorTick, LeftAxis.MajorTickStyle, LeftAxis.MajorTickLabelStyle, LeftAxis.MajorGridLineStyle, placementLevelLocation.TopRight, 0);
            }

            // Uses the same x as the primary left axis line, BottomLeft.X minus the second-left
            // label space, so the two left axis lines coincide.
            if (SecondLeftAxis != null && SecondLeftAxis.AxisStyle.Visibility)
            {
                // Second Left Axis vertical line
                tickPoints.Clear();

                // Same endpoints as the primary left axis line above.
                tickPoints.Add(new Point(placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace, placementLevelLocation.BottomLeft.Y));
                tickPoints.Add(new Point(placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace, placementLevelLocation.TopRight.Y));

                // Built with the second left axis's own AxisStyle, so its pen and visibility can
                // differ from those of the primary left axis.
                Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, SecondLeftAxis.AxisStyle, hitArea));

                // Places the second axis's top unit label 4 units right of the shared left axis
                // line; with the line at x = 30 the left margin is 34.
                this.Chart.Axes.AxisLabels.TopLeftRight.Margin = new Thickness((placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace) + 4, 0, 0, 0);

                // Read later by the right and second-right label margin updates in this same pass.
                additionalSpace = SECOND_LEFT_AXIS_EXTRA_WIDTH;

                // forcibly setting MinorVisibility to false to make UI alignment.
                SecondLeftAxis.MinorTickLabelStyle.Visibility = false;

                // Minor ticks first, then major, both with grid lines ending at TopRight.X.
                // UpdateSecondLeftYAxisInformation forces the major ticks Inside with labels
                // placed Right.
                this.DrawTicks(PlacementPosition.Left, secondLeftMinorTick, SecondLeftAxis.MinorTickStyle, SecondLeftAxis.MinorTickLabelStyle, SecondLeftAxis.MinorGridLineStyle, placementLevelLocation.TopRight, 0);
                this.DrawTicks(PlacementPosition.Left, secondLeftMajorTick, SecondLeftAxis.MajorTickStyle, SecondLeftAxis.MajorTickLabelStyle, SecondLeftAxis.MajorGridLineStyle, placementLevelLocation.TopRight, 0);
            }

            // The right axis line sits at TopRight.X plus the second right axis's label space and
            // runs from top to bottom.
            if (RightAxis != null && RightAxis.AxisStyle.Visibility)
            {
                // Right Axis vertical line
                tickPoints.Clear();

                tickPoints.Add(new Point(placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace, placementLevelLocation.TopRight.Y));
                tickPoints.Add(new Point(placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace, placementLevelLocation.BottomLeft.Y));

                Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, RightAxis.AxisStyle, hitArea));

                // Must run after the second-left block so that additionalSpace already includes
                // the 25 extra units when a second left axis is visible.
                this.UpdateRighAxisLabelMargin(additionalSpace);

                // forcibly setting MinorVisibility to false to make UI alignment.
                RightAxis.MinorTickLabelStyle.Visibility = false;

                // Grid lines for right-hand ticks run leftwards to BottomLeft.X.
                this.DrawTicks(PlacementPosition.Right, rightMinorTick, RightAxis.MinorTickStyle, RightAxis.MinorTickLabelStyle, RightAxis.MinorGridLineStyle, placementLevelLocation.BottomLeft, 0);
                this.DrawTicks(PlacementPosition.Right, rightMajorTick, RightAxis.MajorTickStyle, RightAxis.MajorTickLabelStyle, RightAxis.MajorGridLineStyle, placementLevelLocation.BottomLeft, 0);
            }

            // The horizontal line spans from the shifted left axis x to the shifted right axis x,
            // so it meets both vertical lines even when second axes widen the margins.
            if (BottomAxis != null && BottomAxis.AxisStyle.Visibility)
            {
                // Bottom Axis horizontal line
                tickPoints.Clear();

                tickPoints.Add(new Point(placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace, placementLevelLocation.BottomLeft.Y));
                tickPoints.Add(new Point(placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace, placementLevelLocation.BottomLeft.Y));

                Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, BottomAxis.AxisStyle, hitArea));

                // forcibly setting MinorVisibility to false to make UI alignment.
                BottomAxis.MinorTickLabelStyle.Visibility = false;

                // The height of the letter "M" in the label style gives the vertical offset for
                // labels, which GetCalculatedTickLabelPosition moves by half of it.
                FormattedText minorSize = LabelGeometry.GetFormattedText(BottomAxis.MinorTickLabelStyle, "M");
                // Bottom grid lines run from each tick up to TopRight.Y.
                DrawTicks(PlacementPosition.Bottom, bottomMinorTick, BottomAxis.MinorTickStyle, BottomAxis.MinorTickLabelStyle, BottomAxis.MinorGridLineStyle, placementLevelLocation.TopRight, minorSize.Height);

                FormattedText majorSize = LabelGeometry.GetFormattedText(BottomAxis.MajorTickLabelStyle, "M");
                DrawTicks(PlacementPosition.Bottom, bottomMajorTick, BottomAxis.MajorTickStyle, BottomAxis.MajorTickLabelStyle, BottomAxis.MajorGridLineStyle, placementLevelLocation.TopRight, majorSize.Height);
            }

            // Drawn right to left along TopRight.Y, between the same shifted x limits used for the
            // bottom axis.
            if (TopAxis != null && TopAxis.AxisStyle.Visibility)
            {
                // Top Axis horizontal line
                tickPoints.Clear();

                tickPoints.Add(new Point(placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace, placementLevelLocation.TopRight.Y));
                tickPoints.Add(new Point(placementLevelLocation.BottomLeft.X - this.mSecondLeftAxisLabelSpace, placementLevelLocation.TopRight.Y));

                Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, TopAxis.AxisStyle, hitArea));

                // The text height is measured before the minor label visibility is forced off,
                // unlike the bottom axis block, where the visibility is set first.
                FormattedText text = LabelGeometry.GetFormattedText(TopAxis.MinorTickLabelStyle, "M");

                // forcibly setting MinorVisibility to false to make UI alignment.
                TopAxis.MinorTickLabelStyle.Visibility = false;

                // Top grid lines run down to BottomLeft.Y.
                this.DrawTicks(PlacementPosition.Top, topMinorTick, TopAxis.MinorTickStyle, TopAxis.MinorTickLabelStyle, TopAxis.MinorGridLineStyle, placementLevelLocation.BottomLeft, text.Height);

                // The major labels use their own style's height, which can differ from the minor
                // height when the two styles have different font sizes.
                text = LabelGeometry.GetFormattedText(TopAxis.MajorTickLabelStyle, "M");
                this.DrawTicks(PlacementPosition.Top, topMajorTick, TopAxis.MajorTickStyle, TopAxis.MajorTickLabelStyle, TopAxis.MajorGridLineStyle, placementLevelLocation.BottomLeft, text.Height);
            }

            // Drawn at the same x as the primary right axis line, TopRight.X plus the second right
            // axis's label space.
            if (SecondRightAxis != null && SecondRightAxis.AxisStyle.Visibility)
            {
                // Second Right Axis vertical line
                tickPoints.Clear();

                tickPoints.Add(new Point(placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace, placementLevelLocation.TopRight.Y));
                tickPoints.Add(new Point(placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace, placementLevelLocation.BottomLeft.Y));

                Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, SecondRightAxis.AxisStyle, hitArea));

                // Passes the same additionalSpace as the right axis, so both right-side unit
                // labels shift by 25 when a second left axis is visible.
                this.UpdateSecondRightYAxisUnitLabelMargin(additionalSpace);

                // forcibly setting MinorVisibility to false to make UI alignment.
                SecondRightAxis.MinorTickLabelStyle.Visibility = false;

                // UpdateSecondRightYAxisInformation forces major ticks Inside and labels Left for
                // this axis, so its marks point into the plot.
                this.DrawTicks(PlacementPosition.Right, secondRightMinorTick, SecondRightAxis.MinorTickStyle, SecondRightAxis.MinorTickLabelStyle, SecondRightAxis.MinorGridLineStyle, placementLevelLocation.BottomLeft, 0);
                this.DrawTicks(PlacementPosition.Right, secondRightMajorTick, SecondRightAxis.MajorTickStyle, SecondRightAxis.MajorTickLabelStyle, SecondRightAxis.MajorGridLineStyle, placementLevelLocation.BottomLeft, 0);
            }

            // The front canvas is invalidated once, after all axes have been rebuilt.
            this.Chart.ChartFrontCanvas.InvalidateVisual();
        }
        /// <summary>
        /// Positions the unit label of the second right axis. The base offset is -7; it becomes -15
        /// with only a left axis whose label space is 0, and -30 with both left axes and that space
        /// at 0. When the top-left label is wider than the first left axis's label space, the
        /// offset becomes that excess plus 5. The label's own last-laid-out width plus 10 is then
        /// subtracted. Example: TopRight.X 500, second-right space 40, offset -7, extra 25, label
        /// width 50: 500 + 40 - 7 + 25 - 60 + 10 = 508.
        /// </summary>
        private void UpdateSecondRightYAxisUnitLabelMargin(double secondLeftAxisExtraSpace)
        {
            double leftMargin = -7;

            // When LeftAxis is null no branch matches and the default -7 is kept.
            if (this.LeftAxis != null && this.SecondLeftAxis == null
                && this.mFirstLeftAxisLabelSpace == 0.0d)
            {
                leftMargin = -15;
            }
            else if (this.LeftAxis != null && this.SecondLeftAxis != null
                && this.mFirstLeftAxisLabelSpace == 0.0d)
            {
                leftMargin = -30;
            }
            else if (this.LeftAxis != null
               && !double.IsNaN(this.Chart.Axes.AxisLabels.TopLeft.ActualWidth)
               && this.mFirstLeftAxisLabelSpace > 0.0d
                && this.Chart.Axes.AxisLabels.TopLeft.ActualWidth > this.mFirstLeftAxisLabelSpace)
            {
                leftMargin = this.Chart.Axes.AxisLabels.TopLeft.ActualWidth - this.mFirstLeftAxisLabelSpace + 5;
            }

            double labelWidth = 0;

            // A NaN width leaves labelWidth at 0, so nothing is subtracted.
            if (!double.IsNaN(this.Chart.Axes.AxisLabels.TopRightLeft.ActualWidth))
            {
                labelWidth = this.Chart.Axes.AxisLabels.TopRightLeft.ActualWidth + 10;
            }

            this.Chart.Axes.AxisLabels.TopRightLeft.Margin = new Thickness((placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace + leftMargin + secondLeftAxisExtraSpace - labelWidth) + 10, 0, 0, 0);
        }

        /// <summary>
        /// Uses the same offset choice as UpdateSecondRightYAxisUnitLabelMargin, but without
        /// subtracting the label's width, and adds 20. Example: TopRight.X 500, no second right
        /// axis, offset -7, no second left axis: 500 + 0 - 7 + 0 + 20 = 513.
        /// </summary>
        private void UpdateRighAxisLabelMargin(double secondLeftAxisExtraSpace)
        {
            double leftMargin = -7;

            if (this.LeftAxis != null && this.SecondLeftAxis == null
                && this.mFirstLeftAxisLabelSpace == 0.0d)
            {
                leftMargin = -15;
            }
            else if (this.LeftAxis != null && this.SecondLeftAxis != null
                && this.mFirstLeftAxisLabelSpace == 0.0d)
            {
                leftMargin = -30;
            }
            else if (this.LeftAxis != null
                && !double.IsNaN(this.Chart.Axes.AxisLabels.TopLeft.ActualWidth)
                && this.mFirstLeftAxisLabelSpace > 0.0d
                && this.Chart.Axes.AxisLabels.TopLeft.ActualWidth > this.mFirstLeftAxisLabelSpace)
            {
                leftMargin = this.Chart.Axes.AxisLabels.TopLeft.ActualWidth - this.mFirstLeftAxisLabelSpace + 5;
            }

            this.Chart.Axes.AxisLabels.TopRight.Margin = new Thickness((placementLevelLocation.TopRight.X + this.mSecondRightAxisLabelSpace + leftMargin + secondLeftAxisExtraSpace + 20), 0, 0, 0);
        }

        /// <summary>
        /// Returns false unconditionally, so the element reports no pending update of its own;
        /// redraws are driven by the events and Update methods.
        /// </summary>
        bool IDrawingElement.IsUpdateRequired()
        {
            return false;
        }

        int IDrawingElement.ZIndex
        {
            get
            {
                return zIndex;
            }
            set
            {
                if (zIndex >= DrawingZIndex.MinimumZindex && zIndex <= DrawingZIndex.UserMaximumZIndex)
                    zIndex = value;
            }
        }

        /// <summary>
        /// The axes contribute no data range: an empty XYMinMaxValues is returned, and
        /// CanUpdateAxisMinMax is set false in the constructor.
        /// </summary>
        XYMinMaxValues IDrawingAxisElement.GetMinMax(bool considerGeometrySize)
        {
            return new XYMinMaxValues();
        }

        /// <summary>
        /// Both unit names are null, so this element is not tied to any unit when axes are matched.
        /// </summary>
        AxisUnitName IDrawingAxisElement.XAxisUnitName
        {
            get { return null; }
        }
        AxisUnitName IDrawingAxisElement.YAxisUnitName
        {
            get { return null; }
        }
        /// <summary>
        /// An auto-property; the constructor sets it to false.
        /// </summary>
        bool IDrawingAxisElement.CanUpdateAxisMinMax
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true unconditionally, so this element is never skipped as lying outside the
        /// drawable region.
        /// </summary>
        bool IDrawingElement.IsCurveInDrawableRegion()
        {
            return true;
        }

        /// <summary>
        /// Removes only the visuals; the measured fields remain, so the next ArrangePass can redraw
        /// from them.
        /// </summary>
        void IDrawingElement.ClearDrawing()
        {
            Children.Clear();
        }

        #endregion

        #region BackCanvasDrawing Overrides
        /// <summary>
        /// PlacementLevelLocation informaiton.
        /// DrawingHandler when calls IBackCanvasDrawingControllerInternal.OnUpdateBoundaryValueChanged(object sender, EventArgs args)
        /// will use PlacementLevelLocation to calculate the boundary value and update its back canvas view point.
        /// </summary>
        protected internal override BackCanvasDrawingLevelLocation GetPlacementLevelLocation
        {
            // Returns the location captured by the last MeasureRequiredSizeForAxes, which can be
            // stale if the layout changed since that measure.
            get { return placementLevelLocation; }
        }

        /// <summary>
        /// Update the margin between back canvas and front canvas view point.
        /// </summary>
        protected internal override void UpdateBoundaryValue()
        {
            // Converts the space each axis needs into a Thickness for the back canvas controller.
            // Axis information is looked up again through ChartAxesController by unit name and
            // position, not taken straight from the properties. Left margin = ceil(max(left width,
            // half top width, half bottom width) + second-left space). Top and bottom margins =
            // ceil(max(own axis height, half left height, half right height)). Example: left width
            // 42.3, no second axis, bottom width 30: max(42.3, 0, 15) = 42.3, so the left margin
            // is 43.
            if (drawingHandler == null)
                return;

            AxisInformation leftAxis = null, rightAxis = null, topAxis = null, bottomAxis = null, secondaryLeftAxis = null, secondaryRightAxis = null;
            if (this.LeftAxis != null)
                leftAxis = drawingHandler.ChartAxesController.GetYAxisInformation(this.LeftAxis.UnitName, PlacementPosition.Left);
            if (this.RightAxis != null)
                rightAxis = drawingHandler.ChartAxesController.GetYAxisInformation(this.RightAxis.UnitName, PlacementPosition.Right);
            if (this.TopAxis != null)
                topAxis = drawingHandler.ChartAxesController.GetXAxisInformation(this.TopAxis.UnitName, PlacementPosition.Top);
            if (this.BottomAxis != null)
                bottomAxis = drawingHandler.ChartAxesController.GetXAxisInformation(this.BottomAxis.UnitName, PlacementPosition.Bottom);
            // The second left axis is looked up with PlacementPosition.Left and the second right
            // with PlacementPosition.Right, the same positions used for the primary axes.
            if (this.SecondLeftAxis != null)
                secondaryLeftAxis = drawingHandler.ChartAxesController.GetYAxisInformation(this.SecondLeftAxis.UnitName, PlacementPosition.Left);
            if (this.SecondRightAxis != null)
                secondaryRightAxis = drawingHandler.ChartAxesController.GetYAxisInformation(this.SecondRightAxis.UnitName, PlacementPosition.Right);

            Size sizeForLeftAxis = GetMaximumSizeRequiredForAxis(leftAxis, PlacementPosition.Left);
            Size sizeForRightAxis = GetMaximumSizeRequiredForAxis(rightAxis, PlacementPosition.Right);
            Size sizeForTopAxis = GetMaximumSizeRequiredForAxis(topAxis, PlacementPosition.Top);
            Size sizeForBottomAxis = GetMaximumSizeRequiredForAxis(bottomAxis, PlacementPosition.Bottom);
            Size sizeForSecondaryLeftAxis = GetMaximumSizeRequiredForSecondAxis(secondaryLeftAxis, PlacementPosition.Left);
            Size sizeForSecondaryRightAxis = GetMaximumSizeRequiredForSecondAxis(secondaryRightAxis, PlacementPosition.Right);

            double leftThresholdofTopTickLabelWidth, rightThresholdofTopTickLabelWidth, bottomThresholdofBottomTickLabelHeight, topThresholdofBottomTickLabelHeight, leftThresholdofNonCommonLeftAxisLabelSpace, rightThresholdofNonCommonRightAxisLabelSpace;
            // The right unit label width (0 for empty text) becomes the right panel's minimum
            // width through the drawing handler.
            if (this.Chart.Axes != null && this.Chart.Axes.AxisLabels.TopRight != null)
            {
                Size rightAxisUnitSize = GetAxisUnitLabelSize(this.Chart.Axes.AxisLabels.TopRight);
                drawingHandler.UpdateRightPanelMinWidth(rightAxisUnitSize.Width);
            }

            // These fields are read by ArrangePass and by both position helpers, so they have to
            // be set here before any arrange that depends on them.
            this.mSecondLeftAxisLabelSpace = sizeForSecondaryLeftAxis.Width;
            this.mSecondRightAxisLabelSpace = sizeForSecondaryRightAxis.Width;
            this.mFirstLeftAxisLabelSpace = sizeForLeftAxis.Width;

            // Half of a top or bottom label width is reserved on both sides so that the labels at
            // the ends of the axis can overhang the plot area.
            leftThresholdofTopTickLabelWidth = sizeForTopAxis.Width.Equals(0) ? 0 : sizeForTopAxis.Width / 2;
            rightThresholdofTopTickLabelWidth = sizeForTopAxis.Width.Equals(0) ? 0 : sizeForTopAxis.Width / 2;

            bottomThresholdofBottomTickLabelHeight = sizeForBottomAxis.Width.Equals(0) ? 0 : sizeForBottomAxis.Width / 2;
            topThresholdofBottomTickLabelHeight = sizeForBottomAxis.Width.Equals(0) ? 0 : sizeForBottomAxis.Width / 2;

            // Half of a vertical axis label height is reserved above and below for the same
            // reason, so that the topmost and bottommost labels have room.
            leftThresholdofNonCommonLeftAxisLabelSpace = sizeForLeftAxis.Height.Equals(0) ? 0 : sizeForLeftAxis.Height / 2;
            rightThresholdofNonCommonRightAxisLabelSpace = sizeForRightAxis.Height.Equals(0) ? 0 : sizeForRightAxis.Height / 2;

            Thickness thickness = new Thickness
            {
                Left = Math.Ceiling(Math.Max(sizeForLeftAxis.Width + this.mSecondLeftAxisLabelSpace, Math.Max(leftThresholdofTopTickLabelWidth + this.mSecondLeftAxisLabelSpace, bottomThresholdofBottomTickLabelHeight + this.mSecondLeftAxisLabelSpace))),
                Right = Math.Ceiling(Math.Max(sizeForRightAxis.Width + this.mSecondRightAxisLabelSpace, Math.Max(rightThresholdofTopTickLabelWidth + this.mSecondRightAxisLabelSpace, topThresholdofBottomTickLabelHeight + this.mSecondRightAxisLabelSpace))),
                Top = Math.Ceiling(Math.Max(sizeForTopAxis.Height, Math.Max(leftThresholdofNonCommonLeftAxisLabelSpace, rightThresholdofNonCommonRightAxisLabelSpace))),
                Bottom = Math.Ceiling(Math.Max(sizeForBottomAxis.Height, Math.Max(leftThresholdofNonCommonLeftAxisLabelSpace, rightThresholdofNonCommonRightAxisLabelSpace))),
            };

            // Hands the margins to the back canvas controller, which uses them together with
            // GetPlacementLevelLocation.
            drawingHandler.ChartBackCanvasDrawingController.UpdateBoundaryValue(this, thickness);
        }

        /// <summary>
        /// Measures a second left or right axis from its own tick fields; a null axis, or a Top or
        /// Bottom position, yields an empty size.
        /// </summary>
        private Size GetMaximumSizeRequiredForSecondAxis(AxisInformation axisParam, PlacementPosition axisType)
        {
            if (axisParam is null)
            {
                return new Size();
            }

            return axisType switch
            {
                var type when (type == PlacementPosition.Left) => this.GetAxisTickLabelSize(axisParam, secondLeftMajorTick, secondLeftMinorTick),
                var type when (type == PlacementPosition.Right) => this.GetAxisTickLabelSize(axisParam, secondRightMajorTick, secondRightMinorTick),
                _ => new Size(),
            };
        }

        /// <summary>
        /// Picks the stored tick pair for the given side; a null axis or PlacementPosition.None
        /// yields an empty size.
        /// </summary>
        private Size GetMaximumSizeRequiredForAxis(AxisInformation axisParam, PlacementPosition axisType)
        {
            if (axisParam is null)
            {
                return new Size();
            }

            return axisType switch
            {
                PlacementPosition.Left => this.GetAxisTickLabelSize(axisParam, leftMajorTick, leftMinorTick),
                PlacementPosition.Right => this.GetAxisTickLabelSize(axisParam, rightMajorTick, rightMinorTick),
                PlacementPosition.Top => this.GetAxisTickLabelSize(axisParam, topMajorTick, topMinorTick),
                PlacementPosition.Bottom => this.GetAxisTickLabelSize(axisParam, bottomMajorTick, bottomMinorTick),
                _ => new Size(),
            };
        }

        /// <summary>
        /// Measures a unit label TextBlock from its text, font size and foreground with zero
        /// margin, then adds 5 units of padding to the width. Null or empty text gives an empty
        /// size. Example: a text width of 37 becomes 42.
        /// </summary>
        private Size GetAxisUnitLabelSize(TextBlock textBlock)
        {
            var size = new Size();
            if(textBlock == null || string.IsNullOrEmpty(textBlock.Text))
            {
                return new Size();
            }

            if (textBlock != null)
            {
                // The inner null check is already guaranteed by the early return above, so this
                // block always runs when it is reached.
                FormattedText format = LabelGeometry.GetFormattedText(new LabelStyle()
                {
                    Text = textBlock.Text,
                    Margin = new Thickness(0,0,0,0),
                    FontSize = textBlock.FontSize,
                    LabelBrush = textBlock.Foreground
                });
                var width = format.Width + 5;
                var height = format.Height;

                size = new Size(width, height);
            }
            return size;
        }
        /// <summary>
        /// Estimates the space an axis needs from its widest tick label. For each tick set present,
        /// the width is the label width plus 10 when labels are visible, or 4 when hidden, plus the
        /// tick length (halved when centred). The height is the label height plus 10 either way.
        /// The wider of the major and minor estimates is returned together with its height.
        /// Example: a 28×16 visible label and an outside tick of 6 give 44×26.
        /// </summary>
        private Size GetAxisTickLabelSize(AxisInformation axisParam, TickControl.Tick majorTick, TickControl.Tick minorTick)
        {
            var size = new Size();
            var sz = new Size();

            // A hidden axis needs no space, so UpdateBoundaryValue reserves nothing for it and its
            // width is 0.
            if (!axisParam.AxisStyle.Visibility)
                return new Size();

            double requiredWidth, requiredHeight;
            FormattedText standardLabel;

            if (majorTick != null)
            {
                LabelStyle labelStyle;

                // When ticks exist, the new style's text is replaced with the longest tick string
                // so the width fits the widest label; otherwise the style's own text is measured.
                if (majorTick.Ticks.Count > 0)
                {
                    // this is done to get required width to the Axis
                    labelStyle = new LabelStyle(axisParam.MajorTickLabelStyle);
                    labelStyle.Text = majorTick.LargestString;
                }
                else
                {
                    labelStyle = new LabelStyle(axisParam.MajorTickLabelStyle);
                }

                standardLabel = LabelGeometry.GetFormattedText(labelStyle);

                // Hidden labels still reserve 4 units, twice the margin, for the gap beside the
                // tick.
                if (axisParam.MajorTickLabelStyle.Visibility)
                    requiredWidth = standardLabel.Width + marginBetweenLabelAndTick * 5;
                else
                    requiredWidth = marginBetweenLabelAndTick * 2;

                requiredWidth += this.GetTickLengthFactor(axisParam.MajorTickStyle);

                requiredHeight = standardLabel.Height + marginBetweenLabelAndTick * 5;
                size = new Size(requiredWidth, requiredHeight);
            }

            // A null tick set leaves sz empty, which loses the width comparison below.
            if (minorTick != null)
            {

                LabelStyle labelStyle;

                if (minorTick.Ticks.Count > 0)
                {
                    labelStyle = new LabelStyle(axisParam.MinorTickLabelStyle);
                    labelStyle.Text = minorTick.LargestString;
                }
                else
                {
                    labelStyle = new LabelStyle(axisParam.MinorTickLabelStyle);
                }

                standardLabel = LabelGeometry.GetFormattedText(labelStyle);

                if (axisParam.MinorTickLabelStyle.Visibility)
                    requiredWidth = standardLabel.Width + marginBetweenLabelAndTick * 5;
                else
                    requiredWidth = marginBetweenLabelAndTick * 2;

                requiredWidth += this.GetTickLengthFactor(axisParam.MinorTickStyle);

                requiredHeight = standardLabel.Height + marginBetweenLabelAndTick * 5;

                sz = new Size(requiredWidth, requiredHeight);
            }

            // Ties keep the major estimate, because the minor one only wins when it is strictly
            // wider.
            return (size.Width < sz.Width) ? sz : size;
        }

        /// <summary>
        /// Centred ticks extend only half their length beyond the axis line. Example: length 8
        /// gives 4 when centred and 8 for Inside or Outside.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private double GetTickLengthFactor(TickStyle tickStyle)
        {
            return tickStyle.TickPlacement.Equals(TickPlacementPosition.Center) ? tickStyle.Length / 2 : tickStyle.Length;
        }
        #endregion

        /// <summary>
        /// Updates the axis information.
        /// </summary>
        /// <param name="leftAxis">Left Axis.</param>
        /// <param name="bottomAxis">Horizontal Axis.</param>
        /// <param name="rightAxis">Right Axis.</param>
        /// <param name="topAxis">Top Axis.</param>
        public void UpdateAxesInformation(AxisInformation leftAxis, AxisInformation bottomAxis, AxisInformation rightAxis, AxisInformation topAxis)
        {
            // Each argument may be null, which removes that axis, or must match its side: Y for
            // left and right, X for top and bottom. A mismatch logs and throws ArgumentException.
            // Axes are processed left, right, top, bottom, so a throw on a later axis leaves the
            // earlier ones already replaced. Without a drawing handler the axes are only stored;
            // otherwise the method measures and then arranges.
            if (leftAxis == null || leftAxis.SelectedAxisType == AxisType.Y)
            {
                DetachEvents(LeftAxis);
                LeftAxis = leftAxis;
                AttachEventHandlers(LeftAxis);
            }
            else
            {
                LoggerProvider.Logger.Error("leftAxis argument exception : UpdateAxesInformation");
                throw new ArgumentException("leftAxis argument exception : UpdateAxesInformation");
            }

            if (rightAxis == null || rightAxis.SelectedAxisType == AxisType.Y)
            {
                DetachEvents(RightAxis);
                RightAxis = rightAxis;

                // Right axis labels are forced to Right placement so they sit outside the plot.
                if (RightAxis != null)
                {
                    RightAxis.MajorTickLabelStyle.LabelPlacement = LabelPlacementPosition.Right;
                    RightAxis.MinorTickLabelStyle.LabelPlacement = LabelPlacementPosition.Right;
                }

                AttachEventHandlers(RightAxis);
            }
            else
            {
                LoggerProvider.Logger.Error("rightAxis argument exception : UpdateAxesInformation");
                throw new ArgumentException("rightAxis argument exception : UpdateAxesInformation");
            }

            if (topAxis == null || topAxis.SelectedAxisType == AxisType.X)
            {
                DetachEvents(TopAxis);
                TopAxis = topAxis;
                AttachEventHandlers(TopAxis);
            }
            else
            {
                LoggerProvider.Logger.Error("topAxis argument exception : UpdateAxesInformation");
                throw new ArgumentException("topAxis argument exception : UpdateAxesInformation");
            }

            if (bottomAxis == null || bottomAxis.SelectedAxisType == AxisType.X)
            {
                DetachEvents(BottomAxis);
                BottomAxis = bottomAxis;
                AttachEventHandlers(BottomAxis);
            }
            else
            {
                LoggerProvider.Logger.Error("BottomAxis argument exception : UpdateAxesInformation");
                throw new ArgumentException("BottomAxis argument exception : UpdateAxesInformation");
            }

            if (drawingHandler == null)
                return;

            // MeasurePass repeats this call, so tick collections are fetched twice before the
            // arrange pass.
            this.MeasureRequiredSizeForAxes();
            ((IDrawingElement)this).MeasurePass();

            ((IDrawingElement)this).ArrangePass();
        }

        /// <summary>
        /// Updates second left axis information.
        /// </summary>
        /// <param name="secondLeftAxis">Second left axis.</param>
        public void UpdateSecondLeftYAxisInformation(AxisInformation secondLeftAxis)
        {
            // A null argument clears the second left axis; otherwise the axis must be of type Y.
            // Major labels are forced Right and major ticks Inside, so it draws inward from the
            // shared left line.
            if (secondLeftAxis == null || secondLeftAxis.SelectedAxisType == AxisType.Y)
            {
                SecondLeftAxis = secondLeftAxis;

                if (SecondLeftAxis != null)
                {
                    SecondLeftAxis.MajorTickLabelStyle.LabelPlacement = LabelPlacementPosition.Right;
                    SecondLeftAxis.MajorTickStyle.TickPlacement = TickPlacementPosition.Inside;
                    AttachEventHandlers(SecondLeftAxis);
                }
            }
            else
            {
                LoggerProvider.Logger.Error("leftAxis argument exception : UpdateAxesInformation");
                throw new ArgumentException("leftAxis argument exception : UpdateAxesInformation");
            }

            if (drawingHandler == null)
                return;

            this.MeasureRequiredSizeForAxes();
            ((IDrawingElement)this).MeasurePass();

            ((IDrawingElement)this).ArrangePass();
        }

        /// <summary>
        /// Updates the second right y axis information.
        /// </summary>
        /// <param name="secondRightAxis">Second right axis.</param>
        public void UpdateSecondRightYAxisInformation(AxisInformation secondRightAxis)
        {
            // A null argument clears the second right axis; otherwise the axis must be of type Y.
            // Major labels are forced Left and major ticks Inside, mirroring the second left axis.
            if (secondRightAxis == null || secondRightAxis.SelectedAxisType == AxisType.Y)
            {
                SecondRightAxis = secondRightAxis;

                if (SecondRightAxis != null)
                {
                    SecondRightAxis.MajorTickLabelStyle.LabelPlacement = LabelPlacementPosition.Left;
                    SecondRightAxis.MajorTickStyle.TickPlacement = TickPlacementPosition.Inside;
                    AttachEventHandlers(SecondRightAxis);
                }
            }
            else
            {
                LoggerProvider.Logger.Error("rightAxis argument exception : UpdateAxesInformation");
                throw new ArgumentException("rightAxis argument exception : UpdateAxesInformation");
            }

            if (drawingHandler == null)
                return;

            this.MeasureRequiredSizeForAxes();
            ((IDrawingElement)this).MeasurePass();

            ((IDrawingElement)this).ArrangePass();
        }

        /// <summary>
        /// Invalidates the element.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        public static void InvalidateElement(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Its signature matches a dependency property change callback; senders of any other
            // type are ignored.
            RectangularCartesianAxes cobj = sender as RectangularCartesianAxes;
            if (cobj != null)
                cobj.Redraw();
        }

        /// <summary>
        /// For each tick item it draws up to three visuals, each controlled by its own style's
        /// visibility: the tick mark, a grid line and the label. Grid lines start at the unshifted
        /// tick location and end at gridPlacementLocation's Y for horizontal axes or its X for
        /// vertical ones. The tick must have been set by a measure pass, because its Ticks
        /// collection is read without a null check.
        /// </summary>
        private void DrawTicks(PlacementPosition axisOrientation, TickControl.Tick tick, TickStyle tickStyle, LabelStyle labelStyle, LineStyle gridLineStyle, Point gridPlacementLocation, double textHeight)
        {
            var tickPoints = new System.Collections.Generic.List<Point>();
            // The full length goes to the tick mark geometry, while the label offset below uses
            // GetTickLengthFactor, which halves it for centred ticks.
            var tickLength = tickStyle.Length;
            var visualTickStyle = new LineStyle(tickStyle);

            var placement = tickStyle.TickPlacement;

            foreach (TickControl.TickItem item in tick.Ticks)
            {
                tickPoints.Clear();

                if (visualTickStyle.Visibility)
                {
                    // The list is replaced by a new one from GetCalculatedTickPosition, and that
                    // same list is then cleared and refilled for the grid line.
                    tickPoints = GetCalculatedTickPosition(axisOrientation, placement, item.Location, tickLength);
                    Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, visualTickStyle, hitArea));
                }

                if (gridLineStyle.Visibility)
                {
                    tickPoints.Clear();

                    tickPoints.Add(item.Location);

                    if (axisOrientation.Equals(PlacementPosition.Top) || axisOrientation.Equals(PlacementPosition.Bottom))
                        tickPoints.Add(new Point(item.Location.X, gridPlacementLocation.Y));
                    else
                        tickPoints.Add(new Point(gridPlacementLocation.X, item.Location.Y));

                    Children.Add(LineCurveGeometry.GetLineGeometryVisual(tickPoints, gridLineStyle, hitArea));
                }

                if (labelStyle.Visibility)
                {
                    // Label positions include the second-axis label-space shift, while grid lines
                    // do not.
                    var loc = GetCalculatedTickLabelPosition(axisOrientation, item.Location, placement, GetTickLengthFactor(tickStyle), textHeight);
                    Children.Add(LabelGeometry.GetGeometryVisual(labelStyle, loc, item.Label));
                }
            }
        }

        /// <summary>
        /// Moves the label anchor past the tick end and the margin, away from or toward the plot
        /// depending on placement. For Left, Outside: x − length − 2 − second-left space, e.g. 60 −
        /// 6 − 2 − 30 = 22. For Bottom, Outside: y + length + 2 + height/2, e.g. 400 + 6 + 2 + 8 =
        /// 416. Centred ticks take the non-Inside branch with the halved length. Vertical axes
        /// ignore textHeight, and a None orientation returns the location unchanged.
        /// </summary>
        private Point GetCalculatedTickLabelPosition(PlacementPosition axisOrientation, Point itemLocation, TickPlacementPosition tickPlacement, double tickLength, double textHeight)
        {
            double tvalue;

            switch (axisOrientation)
            {
                case PlacementPosition.Left:
                    // Inside places the left label to the right of the tick, into the plot; other
                    // placements put it to the left. Both subtract the second-left label space.
                    tvalue = tickPlacement.Equals(TickPlacementPosition.Inside) ? itemLocation.X - this.mSecondLeftAxisLabelSpace + tickLength + marginBetweenLabelAndTick : itemLocation.X - tickLength - marginBetweenLabelAndTick - this.mSecondLeftAxisLabelSpace;
                    itemLocation = new Point(tvalue, itemLocation.Y);
                    break;
                case PlacementPosition.Right:
                    tvalue = tickPlacement.Equals(TickPlacementPosition.Inside) ? itemLocation.X + this.mSecondRightAxisLabelSpace - tickLength - marginBetweenLabelAndTick : itemLocation.X + tickLength + marginBetweenLabelAndTick + this.mSecondRightAxisLabelSpace;
                    itemLocation = new Point(tvalue, itemLocation.Y);
                    break;
                case PlacementPosition.Top:
                    // Both top branches move the label upward; Inside omits the tick length.
                    tvalue = tickPlacement.Equals(TickPlacementPosition.Inside) ? itemLocation.Y - marginBetweenLabelAndTick - textHeight / 2 : itemLocation.Y - tickLength - marginBetweenLabelAndTick - textHeight / 2;
                    itemLocation = new Point(itemLocation.X, tvalue);
                    break;
                case PlacementPosition.Bottom:
                    tvalue = tickPlacement.Equals(TickPlacementPosition.Inside) ? itemLocation.Y + marginBetweenLabelAndTick + textHeight / 2 : itemLocation.Y + tickLength + marginBetweenLabelAndTick + textHeight / 2;
                    itemLocation = new Point(itemLocation.X, tvalue);
                    break;
            }

            return itemLocation;
        }

        /// <summary>
        /// Returns the two endpoints of one tick mark. Inside points toward the plot, Outside
        /// points away from it, and Center straddles the axis by factor/2 on each side. Left and
        /// right ticks include the second-axis label-space shift. In the Inside and Outside cases,
        /// any orientation other than Left, Right or Top is treated as Bottom. A Center tick with
        /// orientation None, or an unlisted placement, yields an empty list.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private System.Collections.Generic.List<Point> GetCalculatedTickPosition(PlacementPosition axisOrientation, TickPlacementPosition tickPlacement, Point location, double factor)
        {
            var tickPointCollection = new System.Collections.Generic.List<Point>();

            switch (tickPlacement)
            {
                // Example for Left, Inside: x = 60, space 30, factor 6 gives a tick from x 30 to
                // 36.
                case TickPlacementPosition.Inside:
                    if (axisOrientation.Equals(PlacementPosition.Left))
                    {
                        tickPointCollection.Add(new Point(location.X - this.mSecondLeftAxisLabelSpace, location.Y));
                        tickPointCollection.Add(new Point(location.X + factor - this.mSecondLeftAxisLabelSpace, location.Y));
                    }
                    else if (axisOrientation.Equals(PlacementPosition.Right))
                    {
                        tickPointCollection.Add(new Point(location.X - factor + this.mSecondRightAxisLabelSpace, location.Y));
                        tickPointCollection.Add(new Point(location.X + this.mSecondRightAxisLabelSpace, location.Y));
                    }
                    else if (axisOrientation.Equals(PlacementPosition.Top))
                    {
                        tickPointCollection.Add(new Point(location.X, location.Y));
                        tickPointCollection.Add(new Point(location.X, location.Y + factor));
                    }
                    else
                    {
                        tickPointCollection.Add(new Point(location.X, location.Y - factor));
                        tickPointCollection.Add(new Point(location.X, location.Y));
                    }
                    break;

                case TickPlacementPosition.Center:
                    if (axisOrientation.Equals(PlacementPosition.Left))
                    {
                        tickPointCollection.Add(new Point((location.X - this.mSecondLeftAxisLabelSpace) - factor / 2, location.Y));
                        tickPointCollection.Add(new Point((location.X - this.mSecondLeftAxisLabelSpace) + factor / 2, location.Y));
                    }
                    else if (axisOrientation.Equals(PlacementPosition.Right))
                    {
                        tickPointCollection.Add(new Point((location.X + this.mSecondRightAxisLabelSpace) - factor / 2, location.Y));
                        tickPointCollection.Add(new Point((location.X + this.mSecondRightAxisLabelSpace) + factor / 2, location.Y));
                    }
                    else if (axisOrientation.Equals(PlacementPosition.Top) || axisOrientation.Equals(PlacementPosition.Bottom))
                    {
                        tickPointCollection.Add(new Point(location.X, location.Y - factor / 2));
                        tickPointCollection.Add(new Point(location.X, location.Y + factor / 2));
                    }
                    break;

                case TickPlacementPosition.Outside:
                    if (axisOrientation.Equals(PlacementPosition.Left))
                    {
                        tickPointCollection.Add(new Point(location.X - factor - this.mSecondLeftAxisLabelSpace, location.Y));
                        tickPointCollection.Add(new Point(location.X - this.mSecondLeftAxisLabelSpace, location.Y));
                    }
                    else if (axisOrientation.Equals(PlacementPosition.Right))
                    {
                        tickPointCollection.Add(new Point(location.X + this.mSecondRightAxisLabelSpace, location.Y));
                        tickPointCollection.Add(new Point(location.X + factor + this.mSecondRightAxisLabelSpace, location.Y));
                    }
                    else if (axisOrientation.Equals(PlacementPosition.Top))
                    {
                        tickPointCollection.Add(new Point(location.X, location.Y - factor));
                        tickPointCollection.Add(new Point(location.X, location.Y));
                    }
                    else
                    {
                        tickPointCollection.Add(new Point(location.X, location.Y));
                        tickPointCollection.Add(new Point(location.X, location.Y + factor));
                    }
                    break;
            }
            return tickPointCollection;
        }

        /// <summary>
        /// Refreshes the placement rectangle from the back canvas controller, then asks each set
        /// axis for its ticks at that rectangle and side. The first entry of the result is stored
        /// as the major tick set and the second as the minor set, so GetAllTicks has to return at
        /// least two. It finishes by reporting the new boundary margins. Fields of axes that are
        /// null keep their previous values.
        /// </summary>
        private void MeasureRequiredSizeForAxes()
        {
            if (drawingHandler == null)
                return;

            // Previous drawing values and margin are kept same. following steps alter the chart placement margin
            placementLevelLocation = drawingHandler.ChartBackCanvasDrawingController.GetPlacementLocation(this);

            if (LeftAxis != null)
            {
                var tickCollection = LeftAxis.GetAllTicks(placementLevelLocation, PlacementPosition.Left);
                leftMajorTick = tickCollection[0];
                leftMinorTick = tickCollection[1];
            }

            if (RightAxis != null)
            {
                var tickCollection = RightAxis.GetAllTicks(placementLevelLocation, PlacementPosition.Right);
                rightMajorTick = tickCollection[0];
                rightMinorTick = tickCollection[1];
            }

            if (BottomAxis != null)
            {
                var tickCollection = BottomAxis.GetAllTicks(placementLevelLocation, PlacementPosition.Bottom);
                bottomMajorTick = tickCollection[0];
                bottomMinorTick = tickCollection[1];
            }

            if (TopAxis != null)
            {
                var tickCollection = TopAxis.GetAllTicks(placementLevelLocation, PlacementPosition.Top);
                topMajorTick = tickCollection[0];
                topMinorTick = tickCollection[1];
            }

            if (this.SecondLeftAxis != null)
            {
                var tickCollection = this.SecondLeftAxis.GetAllTicks(placementLevelLocation, PlacementPosition.Left);
                secondLeftMajorTick = tickCollection[0];
                secondLeftMinorTick = tickCollection[1];
            }

            if (this.SecondRightAxis != null)
            {
                var tickCollection = this.SecondRightAxis.GetAllTicks(placementLevelLocation, PlacementPosition.Right);
                secondRightMajorTick = tickCollection[0];
                secondRightMinorTick = tickCollection[1];
            }

            UpdateBoundaryValue();
        }

        /// <summary>
        /// Measure must come before arrange because ArrangePass draws from fields that MeasurePass
        /// sets. Nothing happens while the element is detached.
        /// </summary>
        internal void Redraw()
        {
            if (chart != null)
            {
                ((IDrawingElement)this).MeasurePass();

                ((IDrawingElement)this).ArrangePass();
            }
        }

        /// <summary>
        /// Event gets fired when an axis is clicked
        /// </summary>
        public event EventHandler<AxisEventArgs> AxisClicked;

        /// <summary>
        /// MouseDown event
        /// </summary>
        /// <param name="e">MouseButtonEventArgs instance</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Only left-button presses are handled. A single click raises AxisClicked, a double
            // click opens the scale dialog when that is allowed, and higher click counts are
            // ignored.
            if (e == null)
                throw new ArgumentNullException("e");

            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            if (e.ClickCount == 1)
            {
                // The event args are built from the mouse position at the time of the click and
                // may carry PlacementPosition.None with a null axis.
                if (AxisClicked != null)
                    AxisClicked.
                        Invoke(
                        this,
                        GetAxisEventArgs(e));
            }
            else if (e.ClickCount == 2 && AllowDisplayingScaleDialog)
            {
                // The dialog is given this element's drawing handler and opened with ShowDialog.
                var axisScaleDialog = new AxisScaleDialogBox(this.drawingHandler);
                axisScaleDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Tests the click against the bounds VisualTreeHelper reports for the front canvas
        /// content, in the order left, bottom, top, right, and the first match wins. For example, a
        /// click below and left of that area returns Left when a left axis is set. The second axes
        /// are not reported here.
        /// </summary>
        AxisEventArgs GetAxisEventArgs(MouseEventArgs e)
        {
            if (chart == null)
                return new AxisEventArgs(PlacementPosition.None, null);

            Point mousePosition = e.GetPosition(chart.ChartFrontCanvas);

            Rect chartArea = VisualTreeHelper.GetContentBounds(chart.ChartFrontCanvas);

            // The left test includes the boundary (<=), the top and right tests exclude it, and
            // the bottom test includes it (>=).
            if (LeftAxis != null && mousePosition.X <= chartArea.Left)
                return new AxisEventArgs(PlacementPosition.Left, LeftAxis);

            if (BottomAxis != null && mousePosition.Y >= chartArea.Bottom)
                return new AxisEventArgs(PlacementPosition.Bottom, BottomAxis);

            if (TopAxis != null && mousePosition.Y < chartArea.Top)
                return new AxisEventArgs(PlacementPosition.Top, TopAxis);

            if (RightAxis != null && mousePosition.X > chartArea.Right)
                return new AxisEventArgs(PlacementPosition.Right, RightAxis);

            return new AxisEventArgs(PlacementPosition.None, null);

        }

        /// <summary>
        /// Release all managed resources and reset.
        /// </summary>
        public void Dispose()
        {
            // Passes true so that Dispose(bool) clears the axis references.
            this.Dispose(true);
        }

        /// <summary>
        /// Guarded by lock(this) and the disposed flag, so repeated calls return early. Only the
        /// four primary axis properties are cleared here; event subscriptions are removed in
        /// OnChartDetaching.
        /// </summary>
        internal void Dispose(bool disposing)
        {
            lock (this)
            {
                if (this.disposed == true)
                    return;

                if (disposing == true)
                {
                    // Release all managed resources.
                    // Release LeftAxis member
                    this.LeftAxis = null;

                    // Release RightAxis member
                    this.RightAxis = null;

                    // Release TopAxis member
                    this.TopAxis = null;

                    // Release BottomAxis member
                    this.BottomAxis = null;
                }

                // Dispose is done.
                this.disposed = true;
            }
        }
    }
}
