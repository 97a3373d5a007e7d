/*
 * Draws a chart curve as a filled area, with optional point markers and value labels, inside the
 * chart's measure and arrange drawing cycle. Three style collections (line, marker, label) hold a
 * default, a highlight and a selection style. The localStyle snapshot holds one trio of them, and
 * it is rebuilt whenever the styles, selection or highlight change, followed by a redraw.
 * MeasurePassForCurve splits the points into segments and converts them to DPI coordinates, and
 * ArrangePassForCurve rebuilds the child visuals from those segments and then discards them.
 * Between full redraws, points added to the collection are drawn incrementally by
 * UpdateNewlyAddedPoints, which falls back to a full redraw when the axis range must grow, a
 * redraw is pending, or 200 child visuals have built up. GetMinMaxForCurve widens an autoscaled
 * axis range so that markers and labels at the curve's extremes still fit on the canvas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Properties;
using Mimera.GALSATIX.Chart.Utility;
using TransformGroup=System.Windows.Media.TransformGroup;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// AreaCurve usds to represent curve
    /// </summary>
    public sealed class AreaCurve : CurveBase, IDrawingAxisElement
    {
        #region Variables 

        /// <summary>
        /// Visuals from the latest incremental batch; the next batch of fewer than 1000 points
        /// removes and replaces them, while a batch of 1000 or more sets them to null so its
        /// visuals stay in Children.
        /// </summary>
        private DrawingVisual lastLabelVisual;
        private DrawingVisual lastLineDrawingVisual;
        private DrawingVisual lastMarkerVisual;
        /// <summary>
        /// Snapshot of the styles for the current state; it is rebuilt only through
        /// GetStyleInitialized, and every drawing step reads line, marker and label settings from
        /// here.
        /// </summary>
        private InternalStyle localStyle;

        /// <summary>
        /// Style collections holding per-state styles; each setter moves the
        /// CurveVisualPropertyChanged handler from the old collection to the new one.
        /// </summary>
        private LineStyles curveStyles;
        private LabelStyles labelStyles;
        private PointStyles markerStyles;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AreaCurve class 
        /// </summary>
        /// <param name="unitNameX">Unit name for X-Axis</param> 
        /// <param name="unitNameY">Unit name for Y-Axis</param> 
        public AreaCurve(string unitNameX, string unitNameY)
            : base(unitNameX, unitNameY)
        {
            // Both constructors share the same style set-up after the base class has stored the
            // axis unit names.
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Initializes a new instance of the AreaCurve class 
        /// </summary>
        /// <param name="axisXUnitName">Axis unit name for X-Axis</param> 
        /// <param name="axisYUnitName">Axis unit name for Y-Axis</param> 
        public AreaCurve(AxisUnitName axisXUnitName, AxisUnitName axisYUnitName)
            : base(axisXUnitName, axisYUnitName)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Common intialization part for constroctor
        /// </summary>
        private void CommonConstructorIntialization()
        {
            CanUpdateAxisMinMax = true;
            curveStyles = new LineStyles();
            markerStyles = new PointStyles();
            labelStyles = new LabelStyles();
            // The curve starts in the default state; later selection and highlight changes replace
            // this snapshot.
            localStyle = new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the line styles of the curve
        /// </summary>     
        public LineStyles CurveStyles
        {
            get
            {
                return curveStyles;
            }
            set
            {
                // A null value is ignored without an error, and reassigning the same instance does
                // nothing, so no redundant redraw happens.
                if (value == null) return;
                if (curveStyles == value) return;

                // The handler is detached from the old collection before the swap, so edits to a
                // discarded collection no longer trigger redraws of this curve.
                curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
                curveStyles = value;
                curveStyles.PropertyChanged += CurveVisualPropertyChanged;
                // Rebuilds localStyle from the new collection at once and redraws; this does
                // nothing while the curve is not on a chart.
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets or sets the marker styles of the curve
        /// </summary>     
        public PointStyles MarkerStyles
        {
            get
            {
                return markerStyles;
            }
            set
            {
                if (value == null) return;
                if (markerStyles == value) return;

                // Same swap-and-restyle pattern as CurveStyles, applied to the marker styles.
                markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
                markerStyles = value;
                markerStyles.PropertyChanged += CurveVisualPropertyChanged;
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets or sets the LabelStyles of the shape
        /// </summary>     
        public LabelStyles LabelStyles
        {
            get
            {
                return labelStyles;
            }
            set
            {
                if (value == null) return;
                if (labelStyles == value) return;

                // Same swap-and-restyle pattern as CurveStyles, applied to the label styles.
                labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
                labelStyles = value;
                labelStyles.PropertyChanged += CurveVisualPropertyChanged;
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// gets the current active curve style
        /// </summary>    
        internal override IElementStyle CurrentCurveStyle
        {
            get
            {
                // Reports the line style of the active snapshot, so it follows selection and
                // highlight changes.
                return localStyle.CurveStyle;
            }
        }

        #endregion

        #region Overridden Methods  
        /// <summary>
        /// Invoked whenever the effective value of the collection changes.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">CollectionChangedEventArgs event args</param>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Changes are ignored while updates are suspended or the curve is not on a chart;
            // ArrangePassForCurve clears SuspendUpdate once it has drawn.
            if (SuspendUpdate || ChartControl == null)
            {
                return;
            }

            // Only additions are drawn incrementally; every other action (removal, reset and so
            // on) rebuilds all of this curve's visuals through Redraw.
            if (e.Action == CollectionChangeAction.Add)
            {
                // A true result means the axis range has to change, so the whole chart is redrawn
                // through DrawingHandler instead of only appending visuals.
                bool updateMinMax = UpdateNewlyAddedPoints();
                if (updateMinMax)
                {
                    DrawingHandler.Redraw();
                }
            }
            else
            {
                Redraw();
            }
        }

         /// <summary>
        /// Occurs when the left mouse button is pressed on the boundary 
        /// </summary>
        /// <param name="e">An MouseButtonEventArgs that contains the event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only single clicks raise the curve-clicked event; a double click (ClickCount 2)
            // raises nothing here.
            if (e.ClickCount == 1)
            {
                if (AxesController != null)
                {
                    // The click position, taken relative to the chart's front canvas, is converted
                    // to data coordinates and passed on with the selection flag set to true.
                    Point realPoint = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                    CurveSelectionChangedEventArgs myArgs = new CurveSelectionChangedEventArgs(this, realPoint, true);
                    OnCurveClicked(myArgs);
                }
            }
        }

        /// <summary>
        /// Gets the measured points for curve if the points updated after this method has been called
        /// </summary>
        /// <returns>true if all the data points are updated, else false</returns>
        private bool UpdateNewlyAddedPoints()
        {
            // If the curve's range, padded for marker and label size, needs an axis update, the
            // method returns true without drawing, and the caller redraws the whole chart.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)))
            {
                return true;
            }

            IList<Point> newlyAddedPoints = new List<Point>();
            // LastMeasurePassCounter is the point count at the last measure pass or the last large
            // batch. Starting one index earlier repeats the last drawn point, so the new piece
            // joins the old one. Example: counter 5 and count 8 give indices 4 to 7, which is four
            // points.
            if ((LastMeasurePassCounter > 0) && (LastMeasurePassCounter < CurvePoints.Count))
            {
                for (int i = LastMeasurePassCounter - 1; i < CurvePoints.Count; i++)
                {
                    newlyAddedPoints.Add(CurvePoints[i]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (Point pt in CurvePoints)
                {
                    newlyAddedPoints.Add(pt);
                }
            }
            // No new points means no visuals to add and no axis change to report.
            if (newlyAddedPoints.Count <= 0)
            {
                return false;
            }
            // The segments keep real data values; they are used below for the label text, while
            // the DPI copies are used for the geometry.
            IList<IList<Point>> lineSegments = GetLineSegments(newlyAddedPoints);
            // Only a batch of 1000 or more advances the counter. For smaller batches the next call
            // starts again from the last measured point, removes the previous batch's visuals and
            // redraws them together with the new points. Example: measured at 5, adding 3 draws
            // indices 4 to 7, and adding 2 more draws 4 to 9.
            if (newlyAddedPoints.Count >= 1000)
            {
                LastMeasurePassCounter = CurvePoints.Count;
            }
            // Each segment is converted to screen (DPI) coordinates; the cast requires every
            // segment to be a List<Point> at run time.
            IList<IList<Point>> segmentedpoints = (from segmentPoints in lineSegments.Cast<List<Point>>()
                                                   select ConvertToReduceDpiPoints(segmentPoints)).ToList();

            // Markers and labels sit inside this check, so when the line style is hidden, no
            // incremental visuals of any kind are added.
            if (localStyle.CurveStyle.Visibility)
            {
                if ((newlyAddedPoints.Count < 1000) && Children.Contains(lastLineDrawingVisual))
                {
                    Children.Remove(lastLineDrawingVisual);
                }

                // The new area visual is added after the old one is removed, so a small batch
                // always has exactly one tracked line visual in Children.
                lastLineDrawingVisual = AreaCurveGeometry.GetAreaCurveGeometryVisual(segmentedpoints, (LineStyle)localStyle.CurveStyle);
                Children.Add(lastLineDrawingVisual);

                if (localStyle.MarkerStyle.Visibility && (localStyle.MarkerStyle.Style != MarkerStyle.None))
                {
                    if ((newlyAddedPoints.Count < 1000) && Children.Contains(lastMarkerVisual))
                    {
                        Children.Remove(lastMarkerVisual);
                    }

                    // The marker geometry is chosen by marker shape and then drawn for every
                    // segmented DPI point of the batch.
                    MarkerGeometry markerInfo = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    lastMarkerVisual = markerInfo.GetGeometryVisual(segmentedpoints, localStyle.MarkerStyle);
                    Children.Add(lastMarkerVisual);
                }
                if (localStyle.Label.Visibility)
                {
                    if ((newlyAddedPoints.Count < 1000) && Children.Contains(lastLabelVisual))
                    {
                        Children.Remove(lastLabelVisual);
                    }

                    // The labels are drawn at the DPI positions, but their text comes from the
                    // real-valued segments, so each label shows data values.
                    lastLabelVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, segmentedpoints, GetStringForSegmentedList(lineSegments));
                    Children.Add(lastLabelVisual);
                }

                // The visuals of a batch of 1000 or more are not replaced by the next batch.
                if (newlyAddedPoints.Count >= 1000)
                {
                    lastLineDrawingVisual = null;
                    lastMarkerVisual = null;
                    lastLabelVisual = null;
                }
            }
            // A pending redraw or 200 or more child visuals collapses the accumulated incremental
            // visuals into one full redraw. This path always returns false, because any axis
            // change was already reported above.
            if (RedrawPending || VisualChildrenCount >= 200)
            {
                Redraw();
            }
            return false;
        }

        /// <summary>
        /// Gets the margin for labels based on marker size
        /// </summary>
        /// <returns>margin</returns>
        private Thickness GetMarginForLabel()
        {
            // The label margin on each side is half the marker's size plus 10. Example: an 8 by 6
            // marker gives left and right 14 and top and bottom 13.
            Thickness margin = new Thickness() { Left = (localStyle.MarkerStyle.Size.Width / 2) + 10 };
            margin.Right = margin.Left;
            margin.Top = (localStyle.MarkerStyle.Size.Height / 2) + 10;
            margin.Bottom = margin.Top;
            return margin;
        }

        /// <summary>
        /// Gets the point collection from DPI converted point collection
        /// </summary>
        /// <param name="listDpiPoints">List of points</param>
        /// <returns>Original point collection</returns>
        private IEnumerable<IList<Point>> GetOrignalPointsFromDpiPoints(IEnumerable<IList<Point>> listDpiPoints)
        {
            // Converts DPI segments back to data values axis by axis, reversing
            // ConvertToReduceDpiPoints, so arranged labels can show real numbers; the nesting of
            // the segments is kept.
            AxisInformation tmpXAxisInfo = GetXAxis();
            AxisInformation tmpYAxisInfo = GetYAxis();

            var points = (from tmpPoints in listDpiPoints.Cast<List<Point>>()
                          select
                              (from pt in tmpPoints
                               let tmpXVal = tmpXAxisInfo.ConvertDPItoRealValue(pt.X, XAxisUnitName.CategoryName)
                               let tmpYVal = tmpYAxisInfo.ConvertDPItoRealValue(pt.Y, YAxisUnitName.CategoryName)
                               select new Point() { X = tmpXVal, Y = tmpYVal }).ToList()).Cast<IList<Point>>().ToList();
            return points;
        }

        /// <summary>
        /// Get label string form list of points
        /// </summary>
        /// <param name="listPoints">point list</param>
        /// <returns>string list</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private IList<IList<string>> GetStringForSegmentedList(IEnumerable<IList<Point>> listPoints)
        {
            // Produces one string per point, with the same segment nesting as the input, in the
            // shape LabelGeometry expects next to the point lists.
            var listLabels = (from tmpPoints in listPoints.Cast<List<Point>>()
                              select (from pt in tmpPoints select GetStringForPoint(pt)).ToList()).Cast<IList<string>>().ToList();
            return listLabels;
        }

        /// <summary>
        /// Gets the label string for given point
        /// </summary>
        /// <param name="pt">point</param>
        /// <returns>string</returns>
        private static string GetStringForPoint(Point pt)
        {
            // Each coordinate gets its own format string from CurveUtility, based on its value and
            // the argument 3, and is formatted with the current culture, so decimal separators
            // follow the user's locale.
            string xAxisformatStringToDisplay = CurveUtility.GetLabelFormat(pt.X, 3);
            string yAxisformatStringToDisplay = CurveUtility.GetLabelFormat(pt.Y, 3);
            string valuesToDisplayOnXAxis = pt.X.ToString(xAxisformatStringToDisplay, CultureInfo.CurrentCulture);
            string valuesToDisplayOnYAxis = pt.Y.ToString(yAxisformatStringToDisplay, CultureInfo.CurrentCulture);
            // X and Y are joined with " , " into a single label line.
            return valuesToDisplayOnXAxis + " , " + valuesToDisplayOnYAxis;
        }

        /// <summary>
        /// Graphical Representation of the curve style
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">CurveVisualPropertyChanged event args</param>
        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            // Style changes before attachment are ignored; the snapshot is rebuilt when the next
            // state change or redraw happens on a chart.
            if (ChartControl == null)
            {
                return;
            }
            // This chooses only between selected and default, so a highlighted curve falls back to
            // one of those two after a style edit.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            // The legend is redrawn as well, because GetLegendGraphics draws from the same
            // snapshot.
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Get the line segments for given list of points
        /// </summary>
        /// <param name="pts">point list</param>
        /// <returns>line segment list</returns>
        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            IList<IList<Point>> lstPoints = new List<IList<Point>>();

            // Segmenting is delegated to the axes controller when segments are present or either
            // axis is logarithmic. Otherwise the result is one segment holding a copy of the
            // input.
            var xAxis = GetXAxis() as LogAxis;
            var yAxis = GetYAxis() as LogAxis;
            if (IsSegmentPresent || xAxis != null || yAxis != null)
            {
                lstPoints = DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
            }
            else
            {
                List<Point> segmentPoints = new List<Point>(pts);
                lstPoints.Add(segmentPoints);
            }
            return lstPoints;
        }

        /// <summary>
        /// To convert the DPI points with reduced values
        /// </summary>
        /// <param name="pts">point list</param>
        /// <returns>converted DPI point</returns>       
        private IList<Point> ConvertToReduceDpiPoints(IEnumerable<Point> pts)
        {
            // A null input yields an empty list and not an error.
            IList<Point> dpiConvertedPoints = new List<Point>();
            if (pts != null)
            {
                // Axis information is looked up by unit name and placement position, so curves on
                // different axes convert with their own scales.
                AxisInformation xAxisInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);

                AxisInformation yAxisInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(YAxisUnitName.UnitName, YAxisUnitName.PlacementPosition);

                dpiConvertedPoints = Mimera.GALSATIX.Chart.AxesController.GetDPIConvertedPoints(xAxisInfo, yAxisInfo, pts.ToList()).ToList();
            }
            return dpiConvertedPoints;
        }

        /// <summary>
        /// This method will be called after this point has been attached to the chart.
        /// </summary>
        protected override void OnCurveAttached()
        {
            // These subscriptions are undone one for one in OnCurveDetaching; both methods must
            // change together to avoid leaked or duplicate handlers.
            PointCollectionChanged += CurvePointsCollectionChanged;
            markerStyles.PropertyChanged += CurveVisualPropertyChanged;
            curveStyles.PropertyChanged += CurveVisualPropertyChanged;
            labelStyles.PropertyChanged += CurveVisualPropertyChanged;

            // Records whether the curve joined while the chart was zoomed; a missing Chart counts
            // as not zoomed.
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
        /// This method will be called after this object has been detached from the chart.
        /// </summary>
        protected override void OnCurveDetaching()
        {
            PointCollectionChanged -= CurvePointsCollectionChanged;
            markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
            curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
            labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
        }

        /// <summary>
        /// Gets the MinMax values for curve
        /// </summary>
        /// <param name="considerGeometrySize">boolean value to indicate to consider geometry size flag</param>
        /// <returns>the MinMax value of the curve</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            // Returns either the plain data range or a range widened for the size of markers and
            // labels, and never a range narrower than the current axis range.
            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();

            // If the curve opts out of geometry-size handling, the caller's request is forced to
            // false.
            considerGeometrySize = IsConsiderCurveSizeForAxisCalculation ? considerGeometrySize : IsConsiderCurveSizeForAxisCalculation;
            // No widening when geometry is not considered, when both markers and labels are
            // hidden, when the chart is zoomed, or when neither axis autoscales.
            if (!considerGeometrySize || ((!localStyle.MarkerStyle.Visibility && !localStyle.Label.Visibility) ||
                DrawingHandler.IsChartZoomed() ||
                (!xAxis.AutoScale && !yAxis.AutoScale)))
            {
                return CurveMinMax;
            }

            // A curve range equal to a freshly built value means there is nothing to measure;
            // MeasurePassForCurve uses the same test to skip drawing.
            XYMinMaxValues xyValues = new XYMinMaxValues();
            if (xyValues == CurveMinMax)
            {
                return CurveMinMax;
            }


            // The result starts from the current axis ranges and is later merged with Math.Min and
            // Math.Max, so the axes can only grow.
            PointMinMax xValues = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yValues = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);

            xyValues.MinimumXValue = xValues.MinimumValue;
            xyValues.MaximumXValue = xValues.MaximumValue;
            xyValues.MinimumYValue = yValues.MinimumValue;
            xyValues.MaximumYValue = yValues.MaximumValue;

            bool inDrawingRegion = true;
            
            // A curve lying wholly outside either axis range gets no padding; touching a boundary
            // still counts as inside.
            if (CurveMinMax.MaximumYValue < yValues.MinimumValue || CurveMinMax.MinimumYValue > yValues.MaximumValue)
            {
                inDrawingRegion = false;
            }

            if (CurveMinMax.MaximumXValue < xValues.MinimumValue || CurveMinMax.MinimumXValue > xValues.MaximumValue)
            {
                inDrawingRegion = false;
            }

            if (!inDrawingRegion)
            {
                return CurveMinMax;
            }

            // calculate with dpi value
            double xMinimum = xAxis.ConvertToDpiValue(CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
            // The curve's box and the axis ends are converted to screen units, because marker and
            // label sizes are measured in drawing space.
            double xMaximum = xAxis.ConvertToDpiValue(CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);
            double xAxisMinimum = xAxis.ConvertToDpiValue(xValues.MinimumValue, XAxisUnitName.CategoryName);
            double xAxisMaximum = xAxis.ConvertToDpiValue(xValues.MaximumValue, XAxisUnitName.CategoryName);
            double yMinimum = yAxis.ConvertToDpiValue(CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
            double yMaximum = yAxis.ConvertToDpiValue(CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);
            double yAxisMinimum = yAxis.ConvertToDpiValue(yValues.MinimumValue, YAxisUnitName.CategoryName);
            double yAxisMaximum = yAxis.ConvertToDpiValue(yValues.MaximumValue, YAxisUnitName.CategoryName);

            // Markers and labels are measured only at two corners of the curve's box, at the
            // minimum X with the maximum Y and at the maximum X with the minimum Y.
            Point startPoint = new Point(xMinimum, yMaximum);
            Point endPoint = new Point(xMaximum, yMinimum);

            List<Point> lstPoints = new List<Point>() { startPoint, endPoint };

            DrawingVisual drawingVisual;
            Rect markerBounds = new Rect();
            Rect labelBounds = new Rect();
            Rect markerMaximumBounds = new Rect();
            Rect labelMaximumBounds = new Rect();
            // markerBounds is the combined extent of the markers at both corners;
            // markerMaximumBounds keeps the largest width and height of a single marker.
            if (localStyle.MarkerStyle.Visibility && (localStyle.MarkerStyle.Style != MarkerStyle.None))
            {
                MarkerGeometry markerInfo = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                drawingVisual = markerInfo.GetGeometryVisual(lstPoints, localStyle.MarkerStyle);
                if (drawingVisual.Drawing != null)
                {
                    markerBounds = drawingVisual.Drawing.Bounds;
                }

                foreach (Point point in lstPoints)
                {
                    drawingVisual = markerInfo.GetGeometryVisual(point, localStyle.MarkerStyle);
                    if (drawingVisual.Drawing != null)
                    {
                        markerMaximumBounds.Width = (markerMaximumBounds.Width < drawingVisual.Drawing.Bounds.Width) ? drawingVisual.Drawing.Bounds.Width : markerMaximumBounds.Width;

                        markerMaximumBounds.Height = (markerMaximumBounds.Height < drawingVisual.Drawing.Bounds.Height) ? drawingVisual.Drawing.Bounds.Height : markerMaximumBounds.Height;
                    }
                }
            }

            // Same measurement for labels: the combined extent at both corners, and the largest
            // single label; the text is formatted from these corner points.
            if (localStyle.Label.Visibility)
            {
                List<IList<Point>> tmpPoints = new List<IList<Point>>() { lstPoints };
                IList<IList<string>> tmpStrings = GetStringForSegmentedList(tmpPoints);
                drawingVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, tmpPoints, tmpStrings);
                if (drawingVisual.Drawing != null)
                {
                    labelBounds = drawingVisual.Drawing.Bounds;
                    foreach (Point point in lstPoints)
                    {
                        drawingVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, point, GetStringForPoint(point));
                        if (drawingVisual.Drawing != null)
                        {
                            labelMaximumBounds.Width = (labelMaximumBounds.Width < drawingVisual.Drawing.Bounds.Width) ? drawingVisual.Drawing.Bounds.Width : labelMaximumBounds.Width;

                            labelMaximumBounds.Height = (labelMaximumBounds.Height < drawingVisual.Drawing.Bounds.Height) ? drawingVisual.Drawing.Bounds.Height : labelMaximumBounds.Height;
                        }
                    }
                }
            }

            // The horizontal extent covered by markers and labels together.
            xMinimum = Math.Min(markerBounds.Left, labelBounds.Left);
            xMaximum = Math.Max(markerBounds.Right, labelBounds.Right);

            if (xAxis.AutoScale)
            {
                double minimumOffset = 0;
                double maximumOffset = 0;

                // Padding applies only when the largest single marker or label is narrower than
                // the canvas. Offsets are how far the drawings spill past the axis ends. Example:
                // axis minimum at DPI 0 and drawing left edge at -7 give a minimumOffset of 7.
                if ((DrawingHandler.FrontCanvasReferenceWidth > Math.Max(markerMaximumBounds.Width, labelMaximumBounds.Width)))
                {
                    if (xMinimum < xAxisMinimum)
                    {
                        minimumOffset = Math.Abs(xAxisMinimum - xMinimum);
                    }

                    if (xMaximum > xAxisMaximum)
                    {
                        maximumOffset = Math.Abs(xMaximum - xAxisMaximum);
                    }
                }
                
                // The axis turns the DPI offsets into an enlarged value range, which is then
                // merged with the current range.
                PointMinMax xAxisMinMax = xAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(minimumOffset, maximumOffset, XAxisUnitName.CategoryName);
                xyValues.MinimumXValue = Math.Min(xAxisMinMax.MinimumValue, xyValues.MinimumXValue);
                xyValues.MaximumXValue = Math.Max(xAxisMinMax.MaximumValue, xyValues.MaximumXValue);
            }

            if (yAxis.AutoScale)
            {
                double minimumOffset = 0;
                double maximumOffset = 0;

                // The drawing's top is compared with the axis maximum and its bottom with the axis
                // minimum, and the offsets are passed in swapped order, matching a Y axis whose
                // DPI values grow downward.
                yMinimum = Math.Min(markerBounds.Top, labelBounds.Top);
                yMaximum = Math.Max(markerBounds.Bottom, labelBounds.Bottom);
                if (DrawingHandler.FrontCanvasReferenceHeight > Math.Max(markerMaximumBounds.Height, labelMaximumBounds.Height))
                {
                    if (yMinimum < yAxisMaximum)
                    {
                        minimumOffset = Math.Abs(yAxisMaximum - yMinimum);
                    }

                    if (yMaximum > yAxisMinimum)
                    {
                        maximumOffset = Math.Abs(yMaximum - yAxisMinimum);
                    }
                }
                
                PointMinMax yAxisMinMax = yAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(maximumOffset, minimumOffset, YAxisUnitName.CategoryName);
                xyValues.MinimumYValue = Math.Min(yAxisMinMax.MinimumValue, xyValues.MinimumYValue);
                xyValues.MaximumYValue = Math.Max(yAxisMinMax.MaximumValue, xyValues.MaximumYValue);
            }

            return xyValues;
        }

        /// <summary>
        /// Measure Pass
        /// </summary>
        protected override void MeasurePassForCurve()
        {
            // The counter is set before any early return, so incremental drawing continues from
            // this count even when nothing is measured.
            LastMeasurePassCounter = CurvePoints.Count;
            // The segments are cleared on every pass; an early return therefore leaves
            // ArrangePassForCurve nothing to draw.
            DpiConvertedSegments.Clear();
            // Measurement is skipped for an empty collection, a hidden line style, an empty data
            // range, or a curve lying entirely outside the axes.
            if (CurvePoints.Count == 0 || !localStyle.CurveStyle.Visibility || CurveMinMax == new XYMinMaxValues() || !IsCurveInDrawingRegion())
            {
                return;
            }
            // LabelStyle is an object shared with the LabelStyles collection, so this margin is
            // written onto that style object itself.
            localStyle.Label.Margin = GetMarginForLabel();
            IList<IList<Point>> lstPoints;

            //To avoid exception while adding curve point values( CollectionChanged) and plotting the curve
            lock (CurvePoints)
            {
                // Segmenting happens under a lock on the point collection; the DPI conversion
                // below works on the returned segments outside the lock.
                lstPoints = GetLineSegments(CurvePoints);
            }

            // The foreach casts each segment to List<Point>, so a segment of another IList type
            // would throw here.
            foreach (List<Point> segmentedPts in lstPoints)
            {
                DpiConvertedSegments.Add(ConvertToReduceDpiPoints(segmentedPts));
            }
        }

        /// <summary>
        /// Arrange Pass
        /// </summary>
        protected override void ArrangePassForCurve()
        {
            // Without a chart or drawing handler the existing visuals are left as they are and
            // SuspendUpdate stays set.
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }

            // All previous visuals, including those from incremental batches, are discarded before
            // rebuilding in z-order: fill, line, labels, markers.
            Children.Clear();
            if (DpiConvertedSegments.Count != 0)
            {
                LineStyle selectedStyle = localStyle.CurveStyle as LineStyle;

                // A curve style that is not a LineStyle draws nothing, and the method returns
                // before SuspendUpdate is reset.
                if (selectedStyle == null)
                {
                    return;
                }

                if (selectedStyle.Visibility)
                {
                    // For dashed or dotted pens, a copy with the same fill and a transparent solid
                    // pen of equal thickness is added beneath the real visual.
                    if (!Equals(selectedStyle.Pen.DashStyle, DashStyles.Solid))
                    {
                        LineStyle solidLineStyle = new LineStyle()
                        {
                            Brush = selectedStyle.Brush,
                            IsClosed = selectedStyle.IsClosed,
                            IsFilled = selectedStyle.IsFilled,
                            Visibility = selectedStyle.Visibility
                        };

                        Pen pen = new Pen()
                        {
                            Brush = Brushes.Transparent,
                            DashStyle = DashStyles.Solid,
                            Thickness = selectedStyle.Pen.Thickness
                        };
                        solidLineStyle.Pen = pen;

                        DrawingVisual visual = AreaCurveGeometry.GetAreaCurveGeometryVisual(DpiConvertedSegments, solidLineStyle);
                        Children.Add(visual);
                    }

                    DrawingVisual lineVisual = AreaCurveGeometry.GetAreaCurveGeometryVisual(DpiConvertedSegments, selectedStyle);
                    Children.Add(lineVisual);

                    if (localStyle.Label.Visibility)
                    {
                        // The label text comes from converting the DPI segments back to data
                        // values, so the labels show real coordinates.
                        Children.Add(LabelGeometry.GetGeometryVisual(localStyle.Label, DpiConvertedSegments, GetStringForSegmentedList(GetOrignalPointsFromDpiPoints(DpiConvertedSegments))));
                    }

                    if (localStyle.MarkerStyle.Visibility && (localStyle.MarkerStyle.Style != MarkerStyle.None))
                    {
                        MarkerGeometry markerInfo = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                        Children.Add(markerInfo.GetGeometryVisual(DpiConvertedSegments, localStyle.MarkerStyle));
                    }
                }
            }
            // The segments are only needed for this pass. The incremental update then draws any
            // points added since the measure pass, or all points if the measure ran on an empty
            // collection, and clearing SuspendUpdate re-enables the collection handler.
            DpiConvertedSegments.Clear();
            UpdateNewlyAddedPoints();
            SuspendUpdate = false;
        }

        /// <summary>
        /// To check whether the pointsshould be updated for the curve
        /// </summary>
        /// <returns>boolean value to indicate the update is required, not required</returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            // An empty data range never requires an axis update.
            if (CurveMinMax == new XYMinMaxValues())
            {
                return false;
            }

            // Asks the axes controller whether the padded range from GetMinMaxForCurve no longer
            // fits the current axes.
            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
        }

        /// <summary>
        /// To check whether the curve will be available on screen
        /// </summary>
        /// <returns>boolean value to indicate the curve will be present in drawing region</returns>
        protected override bool IsCurveInDrawingRegion()
        {
            // Tests for overlap, with inclusive boundaries. Example: curve Y from 10 to 20 against
            // an axis from 20 to 50 counts as inside, because 20 is not below 20.
            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();
            bool inDrawingRegion = true;
            PointMinMax xAxisMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);
            if (CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue || CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue)
            {
                inDrawingRegion = false;
            }

            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue || CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                inDrawingRegion = false;
            }

            if (!inDrawingRegion)
            {
                // Side effect: a curve outside the region clears SuspendUpdate, because the
                // arrange pass that would normally clear it draws nothing for this curve.
                SuspendUpdate = false;
            }

            return inDrawingRegion;
        }

        /// <summary>
        /// Gets the legend graphics for Area Curve
        /// </summary>
        /// <returns>legend visuals</returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            List<DrawingVisual> legendItems = new List<DrawingVisual>();
            // Without legend graphics an empty list is returned.
            if (Legend.Graphics != null)
            {
                if (localStyle.CurveStyle.Visibility)
                {
                    //Area Curve Graphics creation Starts
                    double centerLegend = (LegendGraphicsSize.Height / 2) - (localStyle.CurveStyle.Pen.Thickness / 2);
                    // The legend swatch is a rectangle whose half-height is the legend half-height
                    // minus half the pen thickness. Example: height 20 and thickness 2 give 9, so
                    // the corners are (10,-12), (24,-12), (24,12) and (10,12).
                    var curveLegendGraphic = new List<System.Windows.Point>() { new System.Windows.Point(10, -centerLegend-3), new System.Windows.Point(centerLegend + 15, -centerLegend-3), new System.Windows.Point(centerLegend + 15,  centerLegend + 3), new System.Windows.Point(10,  centerLegend + 3) };
                    legendItems.Add(AreaCurveGeometry.GetAreaCurveGeometryVisual(curveLegendGraphic, (LineStyle)localStyle.CurveStyle));
                }

                if (localStyle.MarkerStyle.Visibility && (localStyle.MarkerStyle.Style != MarkerStyle.None))
                {
                    MarkerGeometry markerInfo = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    // One marker is drawn centred in the legend area, on top of the swatch.
                    legendItems.Add(markerInfo.GetGeometryVisual(new System.Windows.Point(LegendGraphicsSize.Width / 2, LegendGraphicsSize.Height / 2), localStyle.MarkerStyle));
                }
            }

            return legendItems;
        }

        /// <summary>
        /// Applied hidden style
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            // Hiding writes visibility onto the current curve style, which the drawing passes and
            // GetLegendGraphics check before drawing anything.
            localStyle.CurveStyle.Visibility = !IsHidden;
            if (Legend != null)
            {
                // The legend follows the curve's visibility when a legend exists.
                Legend.Visibility = localStyle.CurveStyle.Visibility;
            }
        }

        /// <summary>
        /// Applied selection style
        /// </summary>
        internal override void ApplySelectionTemplate()
        {
        }

        /// <summary>
        /// Applied unselected style
        /// </summary>
        internal override void ApplyUnselectionTemplate()
        {
        }
        #endregion

        /// <summary>
        /// Update the curve depending on whether it is selected or not
        /// </summary>
        /// <param name="isSelected">whether curve is selected or not</param>
        internal override void SelectionCurveChanged(bool isSelected)
        {
            // Highlight takes precedence over selection. Selected and highlighted gives the
            // highlight style, selected alone gives the selection style, and neither gives the
            // default style.
            if (isSelected)
            {
                localStyle = GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Selected);
            }
            else
            {
                localStyle = GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Default);
            }
            // Redraws with the new snapshot and refreshes the legend, which draws from the same
            // styles.
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Update the curve depending on whether it is highlighted or not
        /// </summary>
        /// <param name="isHighlighted">whether curve is highlighted or not</param>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            // Turning the highlight on always shows the highlight style; turning it off falls back
            // to selection or default.
            if (isHighlighted)
            {
                localStyle = GetStyleInitialized(ElementStyleState.Highlighted);
            }
            else
            {
                localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            }
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Intialize the local style
        /// </summary>
        /// <param name="styleTypes">Element Style</param>
        /// <returns>Internal Style</returns>
        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            // Builds a fresh trio from the three collections for the requested state, so all three
            // styles always belong to the same state.
            switch (styleTypes)
            {
                case ElementStyleState.Default:
                    return new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);

                case ElementStyleState.Highlighted:
                    return new InternalStyle(curveStyles.HighlightStyle, markerStyles.HighlightStyle, labelStyles.HighlightStyle);

                case ElementStyleState.Selected:
                    return new InternalStyle(curveStyles.SelectionStyle, markerStyles.SelectionStyle, labelStyles.SelectionStyle);
            }

            // Any enum value not handled above falls back to the default trio.
            return new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);
        }

        /// <summary>
        /// Defines internal structure for this AreaCurve class 
        /// </summary>
        private struct InternalStyle
        {
            /// <summary>
            /// The fields are readonly, so the trio is replaced as a whole through
            /// GetStyleInitialized; the style objects it references can still be changed.
            /// </summary>
            private readonly IElementStyle curveStyle;
            private readonly LabelStyle label;
            private readonly PointStyle markerStyle;

            public InternalStyle(IElementStyle curveStyle, PointStyle markerStyle, LabelStyle label)
            {
                this.curveStyle = curveStyle;
                this.markerStyle = markerStyle;
                this.label = label;
            }

            public IElementStyle CurveStyle
            {
                get
                {
                    return this.curveStyle;
                }
            }

            public PointStyle MarkerStyle
            {
                get
                {
                    return this.markerStyle;
                }
            }

            public LabelStyle Label
            {
                get
                {
                    return this.label;
                }
            }
        }
    }
}
