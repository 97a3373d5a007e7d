namespace Mimera.GALSATIX.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Mimera.GALSATIX.Chart.Data;
    using JetBrains.Annotations;
    using Mimera.GALSATIX.Chart.Utility;

    /// <summary>
    /// Defines the qualities of Calculated Curve.
    /// </summary>
    [PublicAPI]
    // ReSharper disable once RedundantExtendsListEntry
    public sealed class CalculatedCurve : CurveBase, IDrawingAxisElement
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedCurve"/> class.
        /// </summary>
        /// <param name="unitNameX">Name of unit on X Axis </param>
        /// <param name="unitNameY">Name of unit on Y Axis</param>
        /// <param name="rangeX">Range of X</param>
        public CalculatedCurve(string unitNameX, string unitNameY, PointMinMax rangeX)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization(rangeX);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedCurve"/> class.
        /// </summary>
        /// <param name="unitNameX">Name of unit on X Axis </param> 
        /// <param name="unitNameY">Name of unit on Y Axis</param>
        /// <param name="rangeX">Range of X</param>
        public CalculatedCurve(AxisUnitName unitNameX, AxisUnitName unitNameY, PointMinMax rangeX)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization(rangeX);
        }

        /// <summary>
        /// Method implemented for common code to use in constructors.
        /// </summary>        
        private void CommonConstructorIntialization(PointMinMax rangeX)
        {
            XRange = rangeX;
            CanUpdateAxisMinMax = true;

            PointStyle markerStyle = CurveSelectionAndHighlightHelper.GetDefaultMarkerStyle();

            // Making the default visibility of any curve as false.
            markerStyle.Visibility = false;

            Marker = markerStyle;

            CurveStyle = CurveSelectionAndHighlightHelper.GetDefaultLineStyle();

            // These hold the styles to restore when the curve is unselected or unhighlighted. They
            // must exist before the first selection or highlight copies into them.
            unSelectCurveStyle = new LineStyle();
            unSelectMarkerStyle = new PointStyle();
            unHighlightCurveStyle = new LineStyle();
            unHighlightMarkerStyle = new PointStyle();
            // The X bounds are set from the range right away, before any points are computed.
            CurveMinMax.MinimumXValue = XRange.MinimumValue;
            CurveMinMax.MaximumXValue = XRange.MaximumValue;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the marker of curve.
        /// </summary>        
        public PointStyle Marker { get; private set; }

        /// <summary>
        /// Gets the curve style.
        /// </summary>        
        public LineStyle CurveStyle { get; private set; }

        /// <summary>
        /// Gets or sets the expression strategy used to calculate the y value.
        /// </summary>
        /// <seealso cref="IExpressionStrategy"/>
        public IExpressionStrategy ExpressionStrategy
        {
            get
            {
                return expressionStrategy;
            }

            set
            {
                expressionStrategy = value;
            }
        }

        /// <summary>
        /// Gets the range of X axis.
        /// </summary>        
        public PointMinMax XRange { get; private set; }

        /// <summary>
        /// Gets or sets the marker selection style.
        /// </summary>        
        public PointStyle MarkerSelectionStyle { get; set; }

        /// <summary>
        /// Gets or sets the curve selection style.
        /// </summary>        
        public LineStyle CurveSelectionStyle { get; set; }

        /// <summary>
        /// Gets or sets the marker highlight style.
        /// </summary>        
        public PointStyle MarkerHighlightStyle { get; set; }

        /// <summary>
        /// Gets or sets the curve highlight style.
        /// </summary>        
        public LineStyle CurveHighlightStyle { get; set; }

        /// <summary>
        /// Gets current curve style.
        /// </summary>        
        /// <Value>CurveStyle</Value>
        internal override IElementStyle CurrentCurveStyle
        {
            get
            {
                return CurveStyle;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when the mouse's left button is pressed on the curve.
        /// </summary>
        /// <param name="e"> <see cref="MouseButtonEventArgs"/> </param>
        /// <exception cref="ArgumentNullException"></exception>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only single clicks raise the curve-clicked event and are marked handled; double
            // clicks pass through.
            if (e.ClickCount == 1)
            {
                if (AxesController != null)
                {
                    // The click position on the front canvas is turned into a chart value before
                    // the event is raised.
                    Point pointClk = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                    var eventArg = new CurveSelectionChangedEventArgs(this, pointClk, true)
                    ;
                    OnCurveClicked(eventArg);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Method executed when the curve is attached.
        /// </summary>        
        protected override void OnCurveAttached()
        {
            // Any change to the marker or line style causes a redraw and a legend update. These
            // handlers are removed again in OnCurveDetaching.
            Marker.PropertyChanged += XYCurveVisualPropertyChanged;
            CurveStyle.PropertyChanged += XYCurveVisualPropertyChanged;
            // Records whether the curve was added while the chart was zoomed.
            if (Chart != null && Chart.IsChartZoomed)
            {

                IsAddedInZoomState = true;
            }
            else
            {
                IsAddedInZoomState = false;
            }
        }

        /// <summary>
        /// Method executed when the curve is detaching.
        /// </summary>        
        protected override void OnCurveDetaching()
        {
            Marker.PropertyChanged -= XYCurveVisualPropertyChanged;
            CurveStyle.PropertyChanged -= XYCurveVisualPropertyChanged;
        }

        /// <summary>
        /// Updates all the points for curve and prepares a list of points which can  be rendered on UI.
        /// </summary>
        protected override void MeasurePassForCurve()
        {
            LastMeasurePassCounter = CurvePoints.Count;
            DpiConvertedSegments.Clear();

            // Nothing is drawn when there are no points, the line is hidden, the min/max is empty,
            // or the curve lies outside the visible axis ranges.
            if (CurvePoints.Count == 0 || !CurveStyle.Visibility || CurveMinMax == new XYMinMaxValues() || !IsCurveInDrawingRegion())
            {
                // No more actions needed in Measure Pass:
                return;
            }

            IList<IList<Point>> lineSegments;
            // CurvePoints is read under a lock on this instance, so it is not read while something
            // else holding the same lock changes it.
            lock (this)
            {
                lineSegments = GetLineSegments(CurvePoints);
            }

            foreach (IList<Point> pts in lineSegments)
            {
                DpiConvertedSegments.Add(ConvertToReduceDPIPoints(pts));
            }
        }

        /// <summary>
        /// Renders the segments prepared in the measure pass.
        /// </summary>                
        protected override void ArrangePassForCurve()
        {
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }

            Children.Clear();
            if (CurveStyle.Visibility)
            {
                // For a dashed line, a solid transparent pen of the same thickness is drawn first,
                // so the gaps between dashes still cover the curve area.
                if (!Equals(CurveStyle.Pen.DashStyle, DashStyles.Solid))
                {
                    var curveCover = new LineStyle
                    {
                        Brush = CurveStyle.Brush,
                        IsClosed = CurveStyle.IsClosed,
                        IsFilled = CurveStyle.IsFilled,
                        Visibility = CurveStyle.Visibility,
                        Pen = new Pen
                        {
                            Brush = Brushes.Transparent,
                            DashStyle = DashStyles.Solid,
                            Thickness = CurveStyle.Pen.Thickness
                        }
                    };

                    var dc1 = LineCurveGeometry.GetLineGeometryVisualWithCovering(DpiConvertedSegments, curveCover, 0);
                    Children.Add(dc1);
                }

                // The real styled line is added after the cover so that it draws on top of it.
                DrawingVisual dc = LineCurveGeometry.GetLineGeometryVisualWithCovering(DpiConvertedSegments, CurveStyle, 0);
                Children.Add(dc);

                if (Marker.Visibility && Marker.Style != MarkerStyle.None)
                {
                    MarkerGeometry marker = MarkerGeometryCreator.GetMarkerGeometryInstance(Marker.Style);
                    Children.Add(marker.GetGeometryVisual(DpiConvertedSegments, Marker));
                }
            }

            // The segments are used for one render only and cleared, so the next measure pass must
            // rebuild them.
            DpiConvertedSegments.Clear();
           SuspendUpdate = false;
        }

        /// <summary>
        /// Determines whether curve needs to update or not.
        /// </summary>
        /// <returns>
        /// true, if update is required  else, return false.
        /// </returns>    
        protected override bool IsUpdateRequiredForCurve()
        {
            if (CurveMinMax == new XYMinMaxValues())
            {
                return false;
            }

            // Both calls run, with and without geometry size, so the update is required if either
            // one asks for it.
            bool updateRequired = DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(false));
            updateRequired = DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)) || updateRequired;

            return updateRequired;
        }

        /// <summary>
        /// Gets the minimum and maximum values of curve points of X and Y Axis.
        /// </summary>
        /// <param name="considerGeometrySize"> Indicates to consider the geometry in size.</param>
        /// <returns> The minimum and maximum values of curve points of X and Y Axis. </returns>        
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            // Getting the min/max re-samples the expression as a side effect, so each call
            // rebuilds CurvePoints.
            UpdateInternalDataPoints();
            return CurveMinMax;
        }

        /// <summary>
        /// Determines whether curve points are in drawing region or not.
        /// </summary>
        /// <returns>
        /// true, if all the points and region in which transformation is applied are same  else, return false.
        /// </returns>
        protected override bool IsCurveInDrawingRegion()
        {
            AxisInformation xAxis = ChartControl.Axes.GetXAxisInformation(XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);
            AxisInformation yAxis = ChartControl.Axes.GetYAxisInformation(YAxisUnitName.UnitName, YAxisUnitName.PlacementPosition);

            bool inDrawingRegion = true;
            PointMinMax xAxisMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);

            // If the Current Curve is not in the Y axis Drawing Region
            if (CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue || CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue)
            {
                inDrawingRegion = false;
            }

            // If the Current Curve is not in the X axis Drawing Region
            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue || CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                inDrawingRegion = false;
            }

            // Outside the visible region the measure pass draws nothing, so update suspension is
            // lifted here just as it is at the end of the arrange pass.
            if (!inDrawingRegion)
            {
                SuspendUpdate = false;
            }

            return inDrawingRegion;
        }

        /// <summary>
        /// Gets the list of graphics to be drawn for series in legend.
        /// </summary>
        /// <returns> List of drawing visuals. </returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            var visuals = new List<DrawingVisual>();
            if (Legend.Graphics != null)
            {
                double height = LegendGraphicsSize.Height;
                double width = LegendGraphicsSize.Width;
                if (CurveStyle.Visibility)
                {
                    // The legend line is moved up by half the pen thickness around the vertical
                    // middle of the legend graphic.
                    var lineSegments = new List<Point>
                                           {
                                               new Point(0, height / 2 - CurveStyle.Pen.Thickness / 2),
                                               new Point(width, height / 2 - CurveStyle.Pen.Thickness / 2)
                                           };

                    visuals.Add(LineCurveGeometry.GetLineGeometryVisual(lineSegments, CurveStyle, 0));
                }

                if (Marker.Visibility && Marker.Style != MarkerStyle.None)
                {
                    MarkerGeometry marker = MarkerGeometryCreator.GetMarkerGeometryInstance(Marker.Style);
                    visuals.Add(marker.GetGeometryVisual(new Point(width / 2, height / 2), Marker));
                }
            }

            return visuals;
        }

        /// <summary>
        /// Called when Curve is Selected.
        /// </summary>
        internal override void ApplySelectionTemplate()
        {
            ApplyCurveStyle();
        }

        /// <summary>
        /// Called when Curve is Unselected.
        /// </summary>
        internal override void ApplyUnselectionTemplate()
        {
            // When the curve is still highlighted, the pre-selection styles become the ones
            // restored when the highlight ends, and the highlight is then applied again. doCopy is
            // turned off so that the selected look is not saved as the unhighlighted state.
            if (IsHiglighted)
            {
                doCopy = false;
                CopyCurveAndMarkerStyles(unHighlightCurveStyle, unHighlightMarkerStyle, unSelectCurveStyle, unSelectMarkerStyle);
                HighlightCurveChanged(true);
                doCopy = true;
            }
            else
            {
                ApplyLineSelectionStyle(unSelectCurveStyle);
                ApplyMarkerSelectionStyle(unSelectMarkerStyle);
            }
        }

        /// <summary>
        /// Called when curve is Selected or Unselected.
        /// </summary>
        /// <param name="isSelected">
        /// True, when Curve is selected else false. 
        /// </param>
        internal override void SelectionCurveChanged(bool isSelected)
        {
            if (isSelected)
            {
                ApplySelectionTemplate();
            }
            else
            {
                ApplyUnselectionTemplate();
            }
        }

        /// <summary>
        /// Called when curve is Highlighted or UnHighlighted.
        /// </summary>
        /// <param name="isHighlighted">
        /// True, when Curve is Highlighted else false. 
        /// </param>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            if (isHighlighted)
            {
                // The current look is saved for the end of the highlight, except when the
                // highlight is being applied again from ApplyUnselectionTemplate.
                if (doCopy)
                {
                    CopyCurveAndMarkerStyles(unHighlightCurveStyle, unHighlightMarkerStyle, CurveStyle, Marker);
                }

                if (CurveHighlightStyle != null)
                {
                    if (IsSelected)
                    {
                        LineStyle selectionStyle = CurveSelectionStyle ?? CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
                        // When selected, the highlight must be thicker than the selection pen. For
                        // example, a selection thickness of 2 against a highlight of 2 gives 3.
                        double curveHighlightThickness = ValidateCurveHighlightThickness(CurveHighlightStyle, selectionStyle);
                        ApplyLineSelectionStyle(CurveHighlightStyle);
                        CurveStyle.Pen = new Pen(CurveHighlightStyle.Pen.Brush, curveHighlightThickness) { DashStyle = CurveHighlightStyle.Pen.DashStyle };
                    }
                    else
                    {
                        double curveHighlightThickness = ValidateCurveHighlightThickness(CurveHighlightStyle, CurveStyle);
                        ApplyLineSelectionStyle(CurveHighlightStyle);
                        // This Pen is replaced right away by the next line, which also carries the
                        // dash style.
                        CurveStyle.Pen = new Pen(CurveHighlightStyle.Pen.Brush, curveHighlightThickness);
                        CurveStyle.Pen = new Pen(CurveHighlightStyle.Pen.Brush, curveHighlightThickness) { DashStyle = CurveHighlightStyle.Pen.DashStyle };
                    }
                }
                else
                {
                    ApplyDefaultLineHighlightStyle();
                }

                if (MarkerHighlightStyle != null)
                {
                    ApplyMarkerSelectionStyle(MarkerHighlightStyle);
                }
                else
                {
                    ApplyDefaultMarkerHighlightStyle();
                }
            }
            else
            {
                ApplyLineSelectionStyle(unHighlightCurveStyle);
                ApplyMarkerSelectionStyle(unHighlightMarkerStyle);
            }
        }

        /// <summary>
        /// Called when curve is hidden or visible.
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            // Hiding turns off the line and the legend entry. The marker's visibility is left
            // unchanged, but ArrangePassForCurve only draws markers while the line is visible.
            CurveStyle.Visibility = !IsHidden;
            if (Legend != null)
            {
                Legend.Visibility = CurveStyle.Visibility;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method executed on change of visual property.
        /// </summary>
        private void XYCurveVisualPropertyChanged(object sender, EventArgs e)
        {
            // Style changes made before the curve has a ChartControl cause no redraw.
            if (ChartControl != null)
            {
                // If visual Property is changed then it should applied at runtime, so we need to call redraw.
                Redraw();
                // update the legend drawing
                UpdateLegendDrawing();
            }
        }

        /// <summary>
        /// Updates points of curve.
        /// </summary>
        private void UpdateInternalDataPoints()
        {
            // The points are rebuilt from the expression on every call, so they always follow the
            // current axis range and canvas width, never earlier data.
            CurvePoints.Clear();

            // Without a strategy the min/max is reset to the empty value, which
            // IsUpdateRequiredForCurve and MeasurePassForCurve treat as "nothing to draw".
            if (expressionStrategy == null)
            {
                CurveMinMax = new XYMinMaxValues();
                return;
            }

            double[] xPoints = GenerateXPointRange();
            double[] yPoints;
            // If the strategy reports failure, the curve keeps an X min/max but has no points.
            if (GenerateYPointRange(xPoints, out yPoints))
            {
                UpdatePointsOfCurve(xPoints, yPoints);
            }
            else
            {
                UpdatePointsOfCurve(new double[0], new double[0]);
            }
        }

        /// <summary>
        /// Generates the point range for X values to calculate the Y points.
        /// </summary>
        /// <returns>
        /// An array of doubles.
        /// </returns>
        private double[] GenerateXPointRange()
        {
            double[] xPointRange = new double[0];
            // An empty or inverted X range yields no samples, including when minimum equals
            // maximum.
            if (XRange.MinimumValue >= XRange.MaximumValue)
            {
                return new double[0];
            }

            AxisInformation xAxis = DrawingHandler.ChartAxesController.GetXAxisInformation(XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);
            int dpiWidth = (int)Math.Ceiling(((IUIDrawingHandlerInternal)ChartControl.DrawingHandler).FrontCanvasReferenceWidth);
            bool curveMaxOnAxis = xAxis.IsValid(XRange.MaximumValue);
            // On a log axis the curve is only sampled when its maximum X is valid on the axis;
            // otherwise no points are produced.
            if (xAxis is LogAxis && !curveMaxOnAxis)
            {
                return xPointRange;
            }

            PointMinMax xAxisMinMax = xAxis.GetAxisMinMax(CategoryX);
            // Ranges that only touch at an end count as disjoint, because equality also returns an
            // empty range.
            if (xAxisMinMax.MinimumValue >= XRange.MaximumValue || XRange.MinimumValue >= xAxisMinMax.MaximumValue)
            {
                // No points possible
                return xPointRange;
            }

            // Clip the curve's X range to the visible axis range first, then clamp the pixel
            // positions to the canvas, so samples are only computed for columns that can be drawn.
            double curveMin = Math.Max(xAxisMinMax.MinimumValue, XRange.MinimumValue);
            double curveMax = Math.Min(xAxisMinMax.MaximumValue, XRange.MaximumValue);
            curveMin = Math.Max(xAxis.ConvertToDpiValue(curveMin), 0);
            curveMax = Math.Min(xAxis.ConvertToDpiValue(curveMax), dpiWidth);

            // A span of one pixel or less yields no samples, so the curve ends up with no points
            // and the measure pass draws nothing.
            if (curveMax - curveMin <= 1)
            {
                // Not more than one pixel, no point to calculate the points.
                return xPointRange;
            }

            // One X sample per pixel column between the clipped pixel bounds. For example,
            // curveMin 10.2 and curveMax 250.7 give Ceiling(240.5) = 241 samples, at pixels 10.2,
            // 11.2 … 250.2, each mapped back to a real X value.
            xPointRange = new double[Convert.ToInt32(Math.Ceiling(curveMax - curveMin))];
            for (int ind = 0; ind < xPointRange.Length; ind++)
            {
                double dpiValue = curveMin + ind;
                xPointRange[ind] = xAxis.ConvertDPItoRealValue(dpiValue);
            }

            return xPointRange;
        }

        /// <summary>
        /// Generates the point range for Y values.
        /// </summary>
        /// <param name="xPoints"> Array of x points.</param>
        /// <param name="yPoints"> Out parameter - an array of y points.</param>
        /// <returns>
        /// true, if successful else false.
        /// </returns>
        private bool GenerateYPointRange(double[] xPoints, out double[] yPoints)
        {
            yPoints = new double[xPoints.Length];

            try
            {
                if (xPoints.Length != 0)
                {
                    // The strategy fills the array passed by ref; on failure it is replaced by an
                    // empty array, so callers never see partial values.
                    if (expressionStrategy.GetPointsFromExpression(xPoints, ref yPoints))
                    {
                        return true;
                    }
                    else
                    {
                        yPoints = new double[0];
                        return false;
                    }
                }
                else
                {
                    // With no X samples there is nothing to evaluate, so this counts as success
                    // and leaves the curve empty.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the expression is shown to the user and treated as a failed
                // evaluation, so the curve is drawn with no points and drawing does not stop.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets all the points of curve to internal list.
        /// </summary>
        /// <param name="xPoints">Array of x points.</param>
        /// <param name="yPoints">Array of y points.</param>
        private void UpdatePointsOfCurve(double[] xPoints, double[] yPoints)
        {
            // The X bounds come from the configured XRange, not from the sampled points, so they
            // stay fixed even when only part of the range is visible. The Y bounds stay at their
            // default here.
            CurveMinMax = new XYMinMaxValues { MinimumXValue = XRange.MinimumValue, MaximumXValue = XRange.MaximumValue };

            if (xPoints.Length != 0 && yPoints.Length != 0)
            {
                // Only pairs present in both arrays are added, so a shorter Y array cuts the curve
                // short and never reads past its end.
                int pointCount = Math.Min(xPoints.Length, yPoints.Length);
                for (int ind = 0; ind < pointCount; ind++)
                {
                    // For the points of calculated curve we are calling AddPoint() instead of
                    // AddDataPointInternal(), because we don't want to change SourcePoints.
                    AddPoint(new Point(xPoints[ind], yPoints[ind]));
                }
            }
        }

        /// <summary>
        /// Gets the line segments to support log axis.
        /// </summary>
        /// <param name="pts">The point list.</param>
        /// <returns>list of list of points which is nothing but segments for the log axis drawing.</returns>
        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            IList<IList<Point>> lineSegments = new List<IList<Point>>();
            AxisInformation xAxisInformation = GetXAxis();
            AxisInformation yAxisInformation = GetYAxis();
            // Log axes and curves with segments are split by the axes controller; otherwise all
            // points form one segment.
            if (IsSegmentPresent || xAxisInformation is LogAxis || yAxisInformation is LogAxis)
            {
                lineSegments = DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
            }
            else
            {
                var linePoints = pts.ToList();
                lineSegments.Add(linePoints);
            }

            return lineSegments;
        }

        /// <summary>
        /// Converts the chart points to DPI points from the actual chart points.
        /// </summary>
        /// <param name="pts">The points.</param>
        /// <returns>The chart points.</returns>
        private IList<Point> ConvertToReduceDPIPoints(IList<Point> pts)
        {
            return DrawingHandler.ChartAxesController.ConvertToDPIPoints(pts, XAxisUnitName, YAxisUnitName);
        }

        /// <summary>
        /// Apply the curve style.
        /// </summary>
        private void ApplyCurveStyle()
        {
            // While highlighted, CurveStyle shows the highlight, so the saved unhighlighted styles
            // are what the unselected state must restore.
            if (IsHiglighted)
            {
                CopyCurveAndMarkerStyles(unSelectCurveStyle, unSelectMarkerStyle, unHighlightCurveStyle, unHighlightMarkerStyle);
            }
            else
            {
                CopyCurveAndMarkerStyles(unSelectCurveStyle, unSelectMarkerStyle, CurveStyle, Marker);
            }

            if (CurveSelectionStyle != null)
            {
                // While highlighted, the selection style goes into the saved unhighlighted state,
                // so it shows once the highlight ends and the highlight look stays on screen.
                if (IsHiglighted)
                {
                    if (MarkerSelectionStyle != null)
                    {
                        CopyCurveAndMarkerStyles(unHighlightCurveStyle, unHighlightMarkerStyle, CurveSelectionStyle, MarkerSelectionStyle);
                    }
                    else
                    {
                        PointStyle selectionMarkerStyle = CurveSelectionAndHighlightHelper.GetDefaultPointSelectionStyle();
                        CopyCurveAndMarkerStyles(unHighlightCurveStyle, unHighlightMarkerStyle, CurveSelectionStyle, selectionMarkerStyle);
                    }
                }
                else
                {
                    ApplyLineSelectionStyle(CurveSelectionStyle);
                }
            }
            else
            {
                if (IsHiglighted)
                {
                    LineStyle curveStyle = CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
                    if (MarkerSelectionStyle != null)
                    {
                        CopyCurveAndMarkerStyles(unHighlightCurveStyle, unHighlightMarkerStyle, curveStyle, MarkerSelectionStyle);
                    }
                    else
                    {
                        PointStyle selectionMarkerStyle = CurveSelectionAndHighlightHelper.GetDefaultPointSelectionStyle();
                        CopyCurveAndMarkerStyles(unHighlightCurveStyle, unHighlightMarkerStyle, curveStyle, selectionMarkerStyle);
                    }
                }
                else
                {
                    ApplyDefaultLineSelectionStyle();
                }
            }

            // The marker selection style is applied right away only when the curve is not
            // highlighted. Only the explicit style also sets the marker shape.
            if (!IsHiglighted)
            {
                if (MarkerSelectionStyle != null)
                {
                    ApplyMarkerSelectionStyle(MarkerSelectionStyle, false, true);
                }
                else
                {
                    ApplyDefaultMarkerSelectionStyle();
                }
            }
        }

        /// <summary>
        /// Copies the curve and marker styles.
        /// </summary>
        /// <param name="lineStyle">The line style.</param>
        /// <param name="pointStyle">The point style.</param>
        /// <param name="sourceLineStyle">The source line style.</param>
        /// <param name="sourceMarkerStyle">The source marker style.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private void CopyCurveAndMarkerStyles(LineStyle lineStyle, PointStyle pointStyle, LineStyle sourceLineStyle, PointStyle sourceMarkerStyle)
        {
            // References are copied, not clones, so the Pen and Brush objects are shared with the
            // source style.
            lineStyle.Pen = sourceLineStyle.Pen;
            lineStyle.Brush = sourceLineStyle.Brush;
            pointStyle.Brush = sourceMarkerStyle.Brush;
            pointStyle.Pen = sourceMarkerStyle.Pen;
            pointStyle.Size = sourceMarkerStyle.Size;
            pointStyle.Style = sourceMarkerStyle.Style;
        }

        /// <summary>
        /// Applies the curve selection style.
        /// </summary>
        /// <param name="lineStyle">The line style.</param>
        private void ApplyLineSelectionStyle(LineStyle lineStyle)
        {
            // A null pen keeps the current pen, but the brush is always replaced, even with null.
            if (lineStyle.Pen != null)
            {
                CurveStyle.Pen = lineStyle.Pen;
            }

            CurveStyle.Brush = lineStyle.Brush;
        }

        /// <summary>
        /// Applies the marker selection style.
        /// </summary>
        /// <param name="pointStyle">The point style.</param>
        private void ApplyMarkerSelectionStyle(PointStyle pointStyle, bool highlighted = false, bool isSelected = false)
        {
            if (pointStyle.Brush != null)
            {
                Marker.Brush = pointStyle.Brush;
            }

            ValidateAndApplyMarkerSizeAndStyle(pointStyle, highlighted);
            if (isSelected)
            {
                Marker.Style = pointStyle.Style;
            }
        }

        /// <summary>
        /// Validates and applies marker size and style.
        /// </summary>
        /// <param name="pointStyle">The point style.</param>
        private void ValidateAndApplyMarkerSizeAndStyle(PointStyle pointStyle, bool highlighted)
        {
            // To support the diamond Pen Thickness change case, where pen is must for building the diamond path.
            if (highlighted) // Case of Highlighted, Making sure, that there is one pixel increase in every check
            {
                if (pointStyle.Pen != null)
                {
                    // When highlighting, if the target pen is no thicker than the current one and
                    // the current pen has not yet grown past the unhighlighted pen, the thickness
                    // grows by exactly 1. For example, 1 becomes 2.
                    if (pointStyle.Pen.Thickness <= Marker.Pen.Thickness && unHighlightMarkerStyle.Pen.Thickness >= Marker.Pen.Thickness)
                    {
                        var highlightPen = new Pen(pointStyle.Pen.Brush, Marker.Pen.Thickness + 1);
                        Marker.Pen = highlightPen;
                    }
                    else
                    {
                        Marker.Pen = pointStyle.Pen;
                    }
                }

                // To support the diamond size change vertically
                if (pointStyle.Size.Height <= Marker.Size.Height && unHighlightMarkerStyle.Size.Height >= Marker.Size.Height)
                {
                    Marker.Size = new Size(Marker.Size.Width, Marker.Size.Height + 1);
                }
                else
                {
                    Marker.Size = pointStyle.Size;
                }

                // To support the diamond size change horizontally.
                if (pointStyle.Size.Width <= Marker.Size.Width && unHighlightMarkerStyle.Size.Width >= Marker.Size.Width)
                {
                    Marker.Size = new Size(Marker.Size.Width + 1, Marker.Size.Height);
                }
                else
                {
                    Marker.Size = new Size(pointStyle.Size.Width, Marker.Size.Height);
                }
            }
            else
            {
                // For the scenario of Selected and non highlighted, which doens't require to increase pen thickness or size of marker.
                Marker.Pen = pointStyle.Pen;
                Marker.Style = pointStyle.Style;
                Marker.Size = pointStyle.Size;
            }
        }

        /// <summary>
        /// Applies the default marker selection style.
        /// </summary>
        private void ApplyDefaultMarkerSelectionStyle()
        {
            PointStyle markerSelectionStyle = CurveSelectionAndHighlightHelper.GetDefaultPointSelectionStyle();
            Marker.Pen = markerSelectionStyle.Pen;
            Marker.Brush = markerSelectionStyle.Brush;
            Marker.Size = markerSelectionStyle.Size;
        }

        /// <summary>
        /// Applies the default line highlight style.
        /// </summary>
        private void ApplyDefaultLineHighlightStyle()
        {
            LineStyle curveHighlightStyle = CurveSelectionAndHighlightHelper.GetDefaultLineHighlightStyle();
            if (IsSelected)
            {
                LineStyle selectionStyle = CurveSelectionStyle ?? CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
                var curveHighlightThickness = ValidateCurveHighlightThickness(curveHighlightStyle, selectionStyle);
                CurveStyle.Pen = new Pen(curveHighlightStyle.Pen.Brush, curveHighlightThickness) { DashStyle = curveHighlightStyle.Pen.DashStyle };
                CurveStyle.Brush = curveHighlightStyle.Brush;
            }
            else
            {
                CurveStyle.Pen = curveHighlightStyle.Pen;
                CurveStyle.Brush = curveHighlightStyle.Brush;
            }
        }

        /// <summary>
        /// Applies the default line selection style.
        /// </summary>
        private void ApplyDefaultLineSelectionStyle()
        {
            LineStyle selectionCurveStyle = CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
            CurveStyle.Pen = selectionCurveStyle.Pen;
            CurveStyle.Brush = selectionCurveStyle.Brush;
        }

        /// <summary>
        /// Applies the default marker highlight style.
        /// </summary>
        private void ApplyDefaultMarkerHighlightStyle(bool isHighlighted = false)
        {
            PointStyle markerHighlightStyle = CurveSelectionAndHighlightHelper.GetDefaultPointHighlightStyle();
            ValidateAndApplyMarkerSizeAndStyle(markerHighlightStyle, isHighlighted);
            Marker.Brush = markerHighlightStyle.Brush;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private double ValidateCurveHighlightThickness(LineStyle lineStyle, LineStyle sourceLineStyle)
        {
            double highlightThickness;
            // If the highlight pen is no thicker than the reference pen, the result is the
            // reference thickness plus 1, so a highlight always looks thicker. For example, 1
            // against 2 gives 3, and 4 against 2 gives 4.
            if (lineStyle.Pen.Thickness <= sourceLineStyle.Pen.Thickness)
            {
                highlightThickness = sourceLineStyle.Pen.Thickness + 1;
            }
            else
            {
                highlightThickness = lineStyle.Pen.Thickness;
            }

            return highlightThickness;
        }

        #endregion

        #region Private Fields
        private IExpressionStrategy expressionStrategy;
        private LineStyle unHighlightCurveStyle;
        private PointStyle unHighlightMarkerStyle;
        private LineStyle unSelectCurveStyle;
        private PointStyle unSelectMarkerStyle;
        private bool doCopy = true;
        #endregion
    }
}
