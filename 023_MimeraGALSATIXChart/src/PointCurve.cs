using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.PointLabels;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Point curve which represents the data in the form of Marker with labels.
    /// </summary>
    public sealed class PointCurve : CurveBase, IDrawingAxisElement
    {
        /// <summary>
        /// The visuals added by the last incremental draw; they are replaced on the next
        /// incremental draw so newly arrived points are not drawn twice.
        /// </summary>
        private DrawingVisual lastLabelVisual;
        private DrawingVisual lastMarkerVisual;

        /// <summary>
        /// The style
        /// </summary>
        private InternalStyle localStyle;

        /// <summary>
        /// The label styles
        /// </summary>
        private LabelStyles labelStyles;

        private PointStyles markerStyles;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PointCurve" /> class.
        /// </summary>
        /// <param name="unitNameXAxis">The unit name x axis.</param>
        /// <param name="unitNameYAxis">The unit name y axis.</param>
        public PointCurve(string unitNameXAxis, string unitNameYAxis)
            : base(unitNameXAxis, unitNameYAxis)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointCurve" /> class.
        /// </summary>
        /// <param name="unitNameXAxis">The unit name x axis.</param>
        /// <param name="unitNameYAxis">The unit name y axis.</param>
        public PointCurve(AxisUnitName unitNameXAxis, AxisUnitName unitNameYAxis)
            : base(unitNameXAxis, unitNameYAxis)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Initializes the styles common to all constructors.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            CanUpdateAxisMinMax = true;
            // The marker and label style sets are created here but only subscribed to in
            // OnCurveAttached, so changes before attaching trigger no redraw.
            markerStyles = new PointStyles(true);
            labelStyles = new LabelStyles();
            // The active style starts as the default pair; selection and highlight later replace
            // it with another pair.
            localStyle = new InternalStyle(markerStyles.DefaultStyle, labelStyles.DefaultStyle);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the marker styles.
        /// </summary>
        /// <value>
        /// The marker styles.
        /// </value>
        public PointStyles MarkerStyles
        {
            get
            {
                return markerStyles;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (markerStyles == value)
                {
                    return;
                }

                markerStyles = value;
                // Replacing the set subscribes the new one, while the old one keeps its
                // subscription.
                markerStyles.PropertyChanged += CurveVisualPropertyChanged;
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the label styles.
        /// </summary>
        /// <value>
        /// The label styles.
        /// </value>
        public LabelStyles LabelStyles
        {
            get
            {
                return labelStyles;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (labelStyles == value)
                {
                    return;
                }

                labelStyles = value;
                // Same as MarkerStyles: the replaced set keeps its handler and can still trigger
                // redraws.
                labelStyles.PropertyChanged += CurveVisualPropertyChanged;
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the marker highlighted style.
        /// </summary>
        /// <value>
        /// The marker highlighted style.
        /// </value>
        public PointStyle MarkerHighlightedStyle { get; set; }

        /// <summary>
        /// Gets or sets the marker selection style.
        /// </summary>
        /// <value>
        /// The marker selection style.
        /// </value>
        public PointStyle MarkerSelectionStyle { get; set; }

        internal override IElementStyle CurrentCurveStyle
        {
            get
            {
                // Reports the active marker style, so selection or highlight changes what base
                // class code sees as the curve style.
                return localStyle.MarkerStyle;
            }
        }

        #endregion Properties

        #region Event Handling

        /// <summary>
        /// Listener to point collection changed event.
        /// If adding points are reaching measure pass, then only Margin and curve min/max will be considered
        /// to determine axes and margin changes.
        /// After determining the update, curve specific regions will be invalidated(partially or fully).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CollectionChangeEventArgs" /> instance containing the event data.</param>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Changes while updates are suspended or before the curve is on a chart are ignored;
            // the pending measure and arrange pass picks them up.
            if (this.SuspendUpdate || this.ChartControl == null)
            {
                return;
            }

            if (e.Action == CollectionChangeAction.Add)
            {
                // Additions are drawn incrementally; only when the axes must grow to fit the new
                // points is a full redraw of the chart requested.
                if (UpdateNewlyAddedPoints())
                {
                    DrawingHandler.Redraw();
                }
            }
            else
            {
                // Removals and resets cannot be patched onto the existing visuals, so the curve is
                // redrawn from its point collection.
                Redraw();
            }
        }

        /// <summary>
        /// Action on mouse left button down.
        /// </summary>
        /// <param name="e">MouseButtonEvent args.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The null check follows the base call, so a null argument reaches the base handler
            // first.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            //ClickCount>=1 for PointCurve as the actual curve as no rendering plot.
            //And the only way to get Selection/Unselection is when the click happens 
            //over the curve Annotation and Controls.
            if (e.ClickCount == 1)
            {
                if (AxesController != null)
                {
                    Point pt = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                    CurveSelectionChangedEventArgs args = new CurveSelectionChangedEventArgs(this, pt, true);
                    this.OnCurveClicked(args);
                }

                // Marked handled so the click is not also processed as a click on the chart behind
                // the curve.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Occurs when [curve attached].
        /// </summary>
        protected override void OnCurveAttached()
        {
            this.PointCollectionChanged += this.CurvePointsCollectionChanged;
            markerStyles.PropertyChanged += this.CurveVisualPropertyChanged;
            labelStyles.PropertyChanged += this.CurveVisualPropertyChanged;
            // Remembers whether the curve joined while zoomed; other code can use it to treat its
            // range differently.
            if (this.Chart != null && this.Chart.IsChartZoomed)
            {
                this.IsAddedInZoomState = true;
            }
            else
            {
                this.IsAddedInZoomState = false;
            }
        }

        /// <summary>
        /// Occurs when [curve detaching].
        /// </summary>
        protected override void OnCurveDetaching()
        {
            // Must mirror OnCurveAttached exactly, otherwise detached curves keep redrawing on
            // style changes.
            PointCollectionChanged -= CurvePointsCollectionChanged;
            markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
            labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
        }

        #endregion Event Handling

        #region Update Pipeline Related Methods

        /// <summary>
        /// Gets the minimum max for curve.
        /// XY min max as curve min max is the summary of the of Axes IMin Max and marker/lable size in DIP added
        /// with further extra scale.
        /// </summary>
        /// <param name="considerGeometrySize">if set to <c>true</c> [consider geometry size].</param>
        /// <returns>XY min max with AxesMarings.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            AxisInformation xAxisInfo = GetXAxis();
            AxisInformation yAxisInfo = GetYAxis();

            // When the curve opts out of size based scaling, geometry size is never considered,
            // whatever the caller asked.
            considerGeometrySize = !IsConsiderCurveSizeForAxisCalculation ? IsConsiderCurveSizeForAxisCalculation : considerGeometrySize;

            // Axes are only widened for marker and label size when something visible has a size,
            // the chart is not zoomed, and at least one axis autoscales.
            if (!(considerGeometrySize && (localStyle.MarkerStyle.Visibility || localStyle.Label.Visibility) &&
                  !(DrawingHandler.IsChartZoomed() ||
                    (!xAxisInfo.AutoScale && !yAxisInfo.AutoScale))))
            {
                return CurveMinMax;
            }

            XYMinMaxValues ret = new XYMinMaxValues(null);
            // A curve with no data still has the empty min/max, so there is nothing to pad.
            if (ret == CurveMinMax)
            {
                return CurveMinMax;
            }

            PointMinMax xAxisMinMax = xAxisInfo.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxisInfo.GetAxisMinMax(YAxisUnitName.CategoryName);

            ret.MinimumXValue = xAxisMinMax.MinimumValue;
            ret.MaximumXValue = xAxisMinMax.MaximumValue;
            ret.MinimumYValue = yAxisMinMax.MinimumValue;
            ret.MaximumYValue = yAxisMinMax.MaximumValue;

            // A curve entirely outside the current axis range needs no padding; its own min/max is
            // returned unchanged.
            bool isInZoomRange = !(CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue ||
                                   CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue);

            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue ||
                CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                isInZoomRange = false;
            }

            if (!isInZoomRange)
            {
                return CurveMinMax;
            }

            // Curve and axis extents are converted to device independent pixels so marker and
            // label sizes, which are in pixels, can be compared with them.
            double left = xAxisInfo.ConvertToDpiValue(CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
            double right = xAxisInfo.ConvertToDpiValue(CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);
            double leftEnd = xAxisInfo.ConvertToDpiValue(xAxisMinMax.MinimumValue, XAxisUnitName.CategoryName);
            double rightEnd = xAxisInfo.ConvertToDpiValue(xAxisMinMax.MaximumValue, XAxisUnitName.CategoryName);

            double bottom = yAxisInfo.ConvertToDpiValue(CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
            double top = yAxisInfo.ConvertToDpiValue(CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);
            double bottomEnd = yAxisInfo.ConvertToDpiValue(yAxisMinMax.MinimumValue, YAxisUnitName.CategoryName);
            double topEnd = yAxisInfo.ConvertToDpiValue(yAxisMinMax.MaximumValue, YAxisUnitName.CategoryName);

            // Only the two opposite corners of the curve's extent are drawn, because markers at
            // those corners mark the outermost pixels any marker can reach.
            Point leftTop = new Point(left, top);
            Point rightBottom = new Point(right, bottom);
            List<Point> pts = new List<Point>() { leftTop, rightBottom };

            //Just to initiate but will be evaluated in further step.
            Rect pointsMarkerRect = new Rect();

            Rect pointsLabelRect = new Rect();
            DrawingVisual drawing;
            Rect labelVisualdDim = new Rect();
            Rect markersVisualDim = new Rect();

            double extraLeft, extraRight;

            if (localStyle.MarkerStyle.Visibility &&
                localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);

                drawing = geometry.GetGeometryVisual(pts, localStyle.MarkerStyle);
                if (drawing.Drawing != null)
                {
                    pointsMarkerRect = drawing.Drawing.Bounds;
                }

                // Tracks the largest single marker size; padding is skipped when one marker is
                // already wider or taller than the canvas.
                foreach (Point pt in pts)
                {
                    drawing = geometry.GetGeometryVisual(pt, localStyle.MarkerStyle);
                    if (drawing.Drawing != null)
                    {
                        markersVisualDim.Width = markersVisualDim.Width < drawing.Drawing.Bounds.Width
                            ? drawing.Drawing.Bounds.Width
                            : markersVisualDim.Width;
                        markersVisualDim.Height = markersVisualDim.Height < drawing.Drawing.Bounds.Height
                            ? drawing.Drawing.Bounds.Height
                            : markersVisualDim.Height;
                    }
                }
            }

            if (localStyle.Label.Visibility && CurvePoints.Count > 0)
            {
                // Label size is measured at the first curve point only, assuming all labels of the
                // curve have the same size.
                double x = xAxisInfo.ConvertToDpiValue(CurvePoints[0].X, XAxisUnitName.CategoryName);
                double y = yAxisInfo.ConvertToDpiValue(CurvePoints[0].Y, YAxisUnitName.CategoryName);

                drawing = LabelGeometry.GetGeometryVisual(localStyle.Label, new Point(x, y));

                if (drawing.Drawing != null)
                {
                    pointsLabelRect = drawing.Drawing.Bounds;
                }

                labelVisualdDim = pointsLabelRect;
            }

            // Combined leftmost and rightmost pixel of markers and label; an invisible part keeps
            // its empty Rect at the origin and still takes part in Min/Max.
            extraLeft = Math.Min(pointsMarkerRect.Left, pointsLabelRect.Left);
            extraRight = Math.Max(pointsMarkerRect.Right, pointsLabelRect.Right);

            if (xAxisInfo.AutoScale)
            {
                double extraLeftByGeometrySize = 0;
                double extraRightByGeometrySize = 0;

                // With a canvas narrower than one marker, padding could never make it fit, so the
                // range is left unchanged.
                if (DrawingHandler.FrontCanvasReferenceWidth >
                    Math.Max(markersVisualDim.Width, labelVisualdDim.Width))
                {
                    if (extraLeft < leftEnd)
                    {
                        // Example: marker extends to pixel 95 while the axis starts at 100, giving
                        // 5 pixels of extra room on the left.
                        extraLeftByGeometrySize = Math.Abs(leftEnd - extraLeft);
                    }

                    if (extraRight > rightEnd)
                    {
                        extraRightByGeometrySize = Math.Abs(extraRight - rightEnd);
                    }
                }

                PointMinMax xAxisPointMinMax =
                    xAxisInfo.GetUpdatedAxisMinMaxForExtraGeometrySize(extraLeftByGeometrySize,
                        extraRightByGeometrySize, XAxisUnitName.CategoryName);

                // Min/Max ensures padding only ever widens the axis range, never narrows it.
                ret.MinimumXValue = Math.Min(xAxisPointMinMax.MinimumValue, ret.MinimumXValue);
                ret.MaximumXValue = Math.Max(xAxisPointMinMax.MaximumValue, ret.MaximumXValue);
            }

            if (yAxisInfo.AutoScale)
            {
                double extraBottomByGeometrySize = 0;
                double extraTopByGeometrySize = 0;

                // The x extremes are reused for y; screen y grows downward, so Top is compared
                // with the pixel of the axis maximum.
                extraLeft = Math.Min(pointsMarkerRect.Top, pointsLabelRect.Top);
                extraRight = Math.Max(pointsMarkerRect.Bottom, pointsLabelRect.Bottom);

                if (DrawingHandler.FrontCanvasReferenceHeight >
                    Math.Max(markersVisualDim.Height, labelVisualdDim.Height))
                {
                    if (extraLeft < topEnd)
                    {
                        extraTopByGeometrySize = Math.Abs(topEnd - extraLeft);
                    }

                    if (extraRight > bottomEnd)
                    {
                        extraBottomByGeometrySize = Math.Abs(extraRight - bottomEnd);
                    }
                }

                PointMinMax yAxisPointMinMax =
                    yAxisInfo.GetUpdatedAxisMinMaxForExtraGeometrySize(extraBottomByGeometrySize,
                        extraTopByGeometrySize, YAxisUnitName.CategoryName);
                ret.MinimumYValue = Math.Min(yAxisPointMinMax.MinimumValue, ret.MinimumYValue);
                ret.MaximumYValue = Math.Max(yAxisPointMinMax.MaximumValue, ret.MaximumYValue);
            }

            return ret;
        }

        /// <summary>
        /// Starts measure pass state for curve.
        /// </summary>
        protected override void MeasurePassForCurve()
        {
            // Records how many points this pass draws so UpdateNewlyAddedPoints knows where later
            // additions start.
            LastMeasurePassCounter = CurvePoints.Count;

            DpiConvertedSegments.Clear();

            if (CurvePoints.Count == 0 ||
                !(localStyle.MarkerStyle.Visibility || localStyle.Label.Visibility) ||
                CurveMinMax == new XYMinMaxValues(null) || !IsCurveInDrawingRegion())
            {
                return;
            }

            // Label offset is half the marker size plus 10 pixels, so labels clear the marker they
            // belong to.
            localStyle.Label.Margin = GetMarginForLabel();

            IList<IList<Point>> pts;
            // The points are read under the lock AddPoint takes because they may be added from
            // another thread while the segments are built.
            lock (CurvePoints)
            {
                pts = GetLineSegments(CurvePoints);
            }

            foreach (List<Point> points in pts)
            {
                DpiConvertedSegments.Add(ConvertToReduceDpiPoints(points));
            }
        }

        /// <summary>
        /// Starts arrange pass state for curve.
        /// </summary>
        protected override void ArrangePassForCurve()
        {
            if (this.Chart == null ||
                DrawingHandler == null)
            {
                return;
            }

            // Old visuals, including incremental ones, are discarded; everything converted in the
            // measure pass is drawn fresh.
            Children.Clear();

            if (DpiConvertedSegments.Count != 0)
            {
                if (localStyle.MarkerStyle.Visibility &&
                    localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    Children.Add(geometry.GetGeometryVisual(DpiConvertedSegments, localStyle.MarkerStyle));
                }

                // Labels are placed using only the first segment's points.
                if (localStyle.Label.Visibility && DpiConvertedSegments.Count != 0 && DpiConvertedSegments[0].Count != 0)
                {
                    Children.Add(LabelGeometry.GetGeometryVisual(localStyle.Label, DpiConvertedSegments[0], null));
                }
            }

            // Points added after the measure pass are not in the converted segments, so they are
            // drawn incrementally straight after the full arrange.
            DpiConvertedSegments.Clear();
            //At first only the update pass and margin are considered, hence the new points needs to be plotted on measure pass as well.
            //These are implemented as special update pass which will only work of Update pass is Redraw else everything is plotted.
            UpdateNewlyAddedPoints();

            // Clears the suspension set elsewhere, so collection changes are processed again after
            // the full draw.
            SuspendUpdate = false;
        }

        /// <summary>
        /// Determines whether IsUpdateRequired.
        /// </summary>
        /// <returns>
        /// True if Update Is Required.
        /// </returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            // An empty curve never forces an axis update.
            if (CurveMinMax == new XYMinMaxValues(null))
            {
                return false;
            }

            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName,
                YAxisUnitName,
                GetMinMaxForCurve(true));
        }

        /// <summary>
        /// Determines whether the curve is in drawing region.
        /// If the curves minmax, including marker and label size, is not in axes zoom range's then it doesnot
        /// fall in the drawing range.
        /// </summary>
        /// <returns>
        /// TRUE if in drawing range else FALSE.
        /// </returns>
        protected override bool IsCurveInDrawingRegion()
        {
            AxisInformation xAxisInfo = this.GetXAxis();
            AxisInformation yAxisInfo = this.GetYAxis();

            bool isInZoomRange = true;

            PointMinMax xAxisMinMax = xAxisInfo.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxisInfo.GetAxisMinMax(YAxisUnitName.CategoryName);

            if (CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue ||
                CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue)
            {
                isInZoomRange = false;
            }

            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue ||
                CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                isInZoomRange = false;
            }

            if (!isInZoomRange)
            {
                // A curve outside the view is not drawn, so its suspension is released here or
                // later point additions would stay ignored.
                SuspendUpdate = false;
            }

            return isInZoomRange;
        }

        #endregion Update Pipeline Related Methods

        #region Visual Styles

        /// <summary>
        /// Gets the legend graphics.
        /// </summary>
        /// <returns> List of drawing visual.</returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            List<DrawingVisual> legendGraphics = new List<DrawingVisual>();

            if (Legend.Graphics != null)
            {
                if (localStyle.MarkerStyle.Visibility &&
                    localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    MarkerGeometry geometry =
                        MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    // The legend shows one marker centred in the legend graphic; labels are not
                    // part of the legend.
                    legendGraphics.Add(geometry.GetGeometryVisual(new Point(this.LegendGraphicsSize.Width / 2,
                        LegendGraphicsSize.Height / 2),
                        localStyle.MarkerStyle));
                }
            }

            return legendGraphics;
        }

        internal override void ApplySelectionTemplate()
        {
        }

        internal override void ApplyUnselectionTemplate()
        {
        }

        internal override void SelectionCurveChanged(bool isSelected)
        {
            // Highlight takes priority over selection: a selected and highlighted curve keeps the
            // highlight style.
            localStyle = isSelected
                ? GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Selected)
                : GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            localStyle = isHighlighted
                ? GetStyleInitialized(ElementStyleState.Highlighted)
                : GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);

            Redraw();
            UpdateLegendDrawing();
        }

        internal override void ApplyHiddenTemplate()
        {
            // Hiding toggles only the marker visibility; labels keep their own setting.
            localStyle.MarkerStyle.Visibility = !IsHidden;
            if (this.Legend != null)
            {
                Legend.Visibility = localStyle.MarkerStyle.Visibility;
            }
        }

        #endregion Visual Styles

        #region Private Methods

        /// <summary>
        /// Updates the newly added points.
        /// Newly added points after measure pass, are considered and plotted, and anti aliasing them
        /// passing to front canvas. This helps to add those points immediately plotted, as rendering
        /// infromation in during measure pass are never shown as flushed in front canvas.
        /// After certain amount(1000 is taken) of points are plotted on momentirly basis, a redraw is made for 
        /// measure as well as arrange.
        /// </summary>
        /// <returns> TRUE if Update is Requried else FALSE</returns>
        private bool UpdateNewlyAddedPoints()
        {
            // If new points need wider axes, nothing is drawn here; the caller requests a full
            // redraw instead.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName,
                YAxisUnitName,
                GetMinMaxForCurve(true)))
            {
                return true;
            }

            IList<Point> pts = new List<Point>();
            if (LastMeasurePassCounter > 0 && LastMeasurePassCounter < CurvePoints.Count)
            {
                // Starts one before the first new point so the segment connects with the already
                // drawn points when segments are built.
                for (int i = LastMeasurePassCounter - 1; i < CurvePoints.Count; i++)
                {
                    pts.Add(CurvePoints[i]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (Point pt in CurvePoints)
                {
                    pts.Add(pt);
                }
            }

            if (pts.Count <= 0)
            {
                return false;
            }

            IList<IList<Point>> segmentsPts = GetLineSegments(pts);
            // From 1000 new points on, the counter advances so the next batch starts after them
            // and these visuals are kept rather than replaced.
            if (pts.Count >= 1000)
            {
                LastMeasurePassCounter = CurvePoints.Count;
            }

            IList<IList<Point>> drawingPoints = segmentsPts.Select(this.ConvertToReduceDpiPoints).ToList();

            if (localStyle.MarkerStyle.Visibility &&
                localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                // Below 1000 points the batch repeats the earlier new points, so the previous
                // incremental visual is replaced instead of stacked.
                if (pts.Count < 1000 && Children.Contains(lastMarkerVisual))
                {
                    Children.Remove(lastMarkerVisual);
                }

                MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                lastMarkerVisual = geometry.GetGeometryVisual(drawingPoints, localStyle.MarkerStyle);
                Children.Add(lastMarkerVisual);
                if (pts.Count >= 1000)
                {
                    lastMarkerVisual = null;
                }
            }

            if (localStyle.Label.Visibility)
            {
                if (pts.Count < 1000 && Children.Contains(lastLabelVisual))
                {
                    Children.Remove(lastLabelVisual);
                }

                if (drawingPoints.Count != 0 && drawingPoints[0].Count != 0)
                {
                    lastLabelVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, drawingPoints[0][0]);

                    Children.Add(lastLabelVisual);
                    if (pts.Count >= 1000)
                    {
                        lastLabelVisual = null;
                    }
                }
            }

            // More than 200 child visuals, or a redraw already pending, forces a full redraw so
            // incremental visuals do not pile up.
            if (RedrawPending || VisualChildrenCount >= 200)
            {
                Redraw();
            }
            return false;
        }

        /// <summary>
        /// Gets the margin for label.
        /// </summary>
        /// <returns>Thikness delta for label</returns>
        private Thickness GetMarginForLabel()
        {
            // Example: a 6x6 marker gives a 13 pixel margin on every side (3 for half the marker
            // plus 10).
            Thickness ret = new Thickness() { Left = localStyle.MarkerStyle.Size.Width / 2 + 10 };
            ret.Right = ret.Left;
            ret.Top = localStyle.MarkerStyle.Size.Height / 2 + 10;
            ret.Bottom = ret.Top;
            return ret;
        }

        /// <summary>
        /// Invalidates visual incase of any change occurs from any one of the style properties of <see cref="PointStyles"/>
        /// and <see cref="LabelStyles"/>
        /// </summary>
        /// <param name="sender">Sender of Event</param>
        /// <param name="e">Event Args</param>
        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (this.ChartControl == null)
            {
                return;
            }

            // Any style edit resets to selected or default, dropping a highlight until the
            // highlight state changes again.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Gets the LineSegments.
        /// </summary>
        /// <param name="pts">Collection of Points.</param>
        /// <returns>List of points.</returns>
        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            return DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
        }

        /// <summary>
        /// Converts to reduce DPI points if point recudtion is enabaled otherwise same points are returned.
        /// </summary>
        /// <param name="pts">The PTS.</param>
        /// <returns>
        /// Converted points to current DIP and Curve Min/Max
        /// </returns>
        private IList<Point> ConvertToReduceDpiPoints(IList<Point> pts)
        {
            return DrawingHandler.ChartAxesController.ConvertToReducedDPIPoints(pts,
                CurveMinMax,
                XAxisUnitName,
                YAxisUnitName,
                IsPointReductionEnabled);
        }

        /// <summary>
        /// Gets the style initialized.
        /// </summary>
        /// <param name="styleTypes">The style types.</param>
        /// <returns></returns>
        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            switch (styleTypes)
            {
                case ElementStyleState.Default:
                    return new InternalStyle(markerStyles.DefaultStyle, labelStyles.DefaultStyle);

                case ElementStyleState.Highlighted:
                    return new InternalStyle(markerStyles.HighlightStyle, labelStyles.HighlightStyle);

                case ElementStyleState.Selected:
                    return new InternalStyle(markerStyles.SelectionStyle, labelStyles.SelectionStyle);

            }
            // Reached only for states not listed above, which fall back to the default pair.
            return new InternalStyle(markerStyles.DefaultStyle, labelStyles.DefaultStyle);
        }

        /// <summary>
        /// A pair of references taken together so marker and label always change state at the same
        /// time.
        /// </summary>
        private struct InternalStyle
        {
            private readonly LabelStyle label;
            private readonly PointStyle markerStyle;

            public InternalStyle(PointStyle markerStyle, LabelStyle label)
            {
                this.markerStyle = markerStyle;
                this.label = label;
            }

            public PointStyle MarkerStyle
            {
                get
                {
                    return markerStyle;
                }
            }

            public LabelStyle Label
            {
                get
                {
                    return label;
                }
            }
        }
        #endregion Private Methods
    }
}
