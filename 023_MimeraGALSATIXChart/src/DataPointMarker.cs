using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.PointLabels;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Represents a DataPoint marker.
    /// </summary>
    public class DataPointMarker : FrameworkElement, IDisposable
    {
        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointMarker"/> class.
        /// </summary>
        /// <param name="targetPoint">The target point.</param>
        /// <param name="actualPoint">The actual point.</param>
        /// <param name="marker">The marker.</param>
        /// <param name="label">The label.</param>
        /// <param name="chart">The chart.</param>
        /// <param name="axisXUnitName">Name of the X Axis Unit.</param>
        /// <param name="axisYUnitName">Name of the Y Axis Unit.</param>
        /// <exception cref="System.ArgumentNullException">
        /// marker
        /// </exception>
        /// <exception cref="System.InvalidCastException">
        /// IChartControl does not contain ChartControl
        /// </exception>
        public DataPointMarker(Point targetPoint, Point actualPoint, PointStyle marker, LabelStyle label, 
                               IChartControl chart, AxisUnitName axisXUnitName, AxisUnitName axisYUnitName)
        {
            if (marker == null)
                throw new ArgumentNullException("marker");

            this.PointMarker = new PointStyle();
            this.PointMarker.Brush = marker.Brush;
            this.PointMarker.Pen = marker.Pen;
            this.PointMarker.Size = marker.Size;
            this.PointMarker.Style = marker.Style;
            this.PointMarker.Visibility = marker.Visibility;
            // The chart must also implement IChartControlInternal because drag positions are read
            // from its front canvas.
            chartInternal = chart as IChartControlInternal;

            if (chartInternal == null)
                throw new InvalidCastException("IChartControl does not contain ChartControl");

            this.ActualPoint = actualPoint;
            this.YAxisUnitName = axisYUnitName;
            this.XAxisUnitName = axisXUnitName;
            this.PointLabel = label;
            this.TargetPoint = targetPoint;
            // Runs after PointMarker was set, so the default highlight style assigned inside is
            // compared against the marker only later.
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Commons the constructor intialization.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            children = new VisualCollection(this);
            // These defaults are usually replaced by the manager right after construction.
            DataPointMarkerHighlightStyle = GetDefaultMarkerHeighlightStyle();
            DataPointMarkerSelectionStyle = GetDefaultMarkerSelectionStyle();
            unSelectMarkerStyle = new PointStyle();
            unHighlightMarkerStyle = new PointStyle();
            IsDataPointSelectionEnabled = true;
            IsDataPointHighlightingEnabled = true;
            currentLocation = new Point();
            CanDrag = true;
        }

        #endregion
        #region --- Properties ---

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        /// Gets or sets the name of the X Axis Unit.
        /// </summary>
        protected AxisUnitName XAxisUnitName { get; set; }

        /// <summary>
        /// Gets or sets the name of the Y Axis Unit.
        /// </summary>
        protected AxisUnitName YAxisUnitName { get; set; }

        /// <summary>
        /// Gets or sets the targeted point.
        /// </summary>
        /// <value>The targeted point.</value>
        public Point TargetPoint
        {
            get
            {
                return targetPoint;
            }
            set
            {
                targetPoint = value;
                // Setting the target also resets the drawn position, discarding any earlier drag
                // result.
                UpdatedTargetPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the visual point.
        /// </summary>
        /// <value>The visual point.</value>
        public Point ActualPoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can drag.
        /// </summary>
        /// <value><c>true</c> if this instance can drag; otherwise, <c>false</c>.</value>
        public bool CanDrag { get; set; }

        /// <summary>
        /// Gets the updated target point.
        /// </summary>
        /// <value>The updated target point.</value>
        public Point UpdatedTargetPoint { get; private set; }

        /// <summary>
        /// Gets or sets the marker.
        /// </summary>
        /// <value>The marker.</value>
        public PointStyle PointMarker
        {
            get
            {
                return pointMarker;
            }
            set
            {
                pointMarker = value;
                // While highlighted, assigning the highlight style itself does not overwrite
                // DefaultMarkerStyle.
                if (PointMarker != DataPointMarkerHighlightStyle)
                {
                    DefaultMarkerStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the point label.
        /// </summary>
        /// <value>The point label.</value>
        public LabelStyle PointLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not this DataPoint should get selected on mouse press.
        /// </summary>
        public bool IsDataPointSelectionEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not DataPoint should get highlighted on mouse over.
        /// </summary>
        public bool IsDataPointHighlightingEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether this DataPoint has been highlighted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this DataPoint has been highlighted; otherwise, <c>false</c>.
        /// </value>
        public bool IsDataPointHighlighted
        {
            get
            {
                return isHighlighted;
            }
            set
            {
                // When highlighting is disabled the value is silently ignored and no event is
                // raised.
                if (isHighlighted != value && IsDataPointHighlightingEnabled)
                {
                    isHighlighted = value;
                    var eventArgs = new DataPointHighlightChangedEventArgs(this);
                    OnDataPointHighlightChanged(eventArgs);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this DataPoint has been selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this DataPoint has been selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsDataPointSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if ((isSelected != value) && IsDataPointSelectionEnabled)
                {
                    isSelected = value;
                    if (isSelected)
                    {
                        ApplyDataPointSelectionTemplate();
                        ArrangePass();
                    }
                    else
                    {
                        ApplyDataPointUnselectionTemplate();
                    }
                }

                // The event fires on every set, even when the value did not change or selection is
                // disabled, so listeners must tolerate repeats.
                if (DataPointSelectionChanged != null)
                {
                    var eventArgs = new DataPointSelectionChangedEventArgs(this);
                    DataPointSelectionChanged(this, eventArgs);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is just now not selected.
        /// </summary>
        internal bool IsJustNowNotSelected { get; set; }
        /// <summary>
        /// Gets or sets the data point marker selection style.
        /// </summary>
        /// <value>The data point marker selection style.</value>
        public PointStyle DataPointMarkerSelectionStyle { get; set; }

        /// <summary>
        /// Gets or sets the data point marker highlight style.
        /// </summary>
        /// <value>The data point marker highlight style.</value>
        public PointStyle DataPointMarkerHighlightStyle { get; set; }

        /// <summary>
        /// Gets or sets the default marker style.
        /// </summary>
        /// <value>The default marker style.</value>
        public PointStyle DefaultMarkerStyle { get; set; }

        #endregion
        #region --- Events ---

        /// <summary>
        /// Represents a method that handles the DataPointSelectionChanged event.
        /// </summary>
        public event EventHandler<DataPointSelectionChangedEventArgs> DataPointSelectionChanged;

        /// <summary>
        /// Represents a method that handles the DataPointHighlight event.
        /// </summary>
        public event EventHandler<DataPointHighlightChangedEventArgs> DataPointHighlightChanged;

        /// <summary>
        /// Represents a method that handles the DataPointPostionChanged event.
        /// </summary>
        public event EventHandler DataPointPositionChanged;

        #endregion
        #region --- EventHandlers ---

        /// <summary>
        /// Called before the <see cref="E:DataPoint.IsMouseDirectlyOverChanged"/> event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnIsMouseDirectlyOverChanged(DependencyPropertyChangedEventArgs e)
        {
            // Hover handling mirrors the IsDataPointHighlighted setter but writes the field
            // directly to avoid a second enabled check.
            base.OnIsMouseDirectlyOverChanged(e);
            if (IsDataPointHighlightingEnabled)
            {
                if (this.IsMouseDirectlyOver)
                {
                    if (!isHighlighted)
                    {
                        isHighlighted = true;
                        var eventArgs = new DataPointHighlightChangedEventArgs(this);
                        OnDataPointHighlightChanged(eventArgs);
                    }
                }
                else
                {
                    if (isHighlighted)
                    {
                        isHighlighted = false;
                        var eventArgs = new DataPointHighlightChangedEventArgs(this);
                        OnDataPointHighlightChanged(eventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when an unhandled MouseLeftButtonDown routed event is raised on this element. Implement this method to add class handling for this event. 
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e == null)
                throw new ArgumentNullException("e");

            // Only single clicks act; double clicks neither toggle selection nor start a drag.
            if (e.ClickCount != 1)
                return;

            // Left Ctrl plus press starts a drag by capturing the mouse; the click is then not
            // treated as a selection toggle.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                CaptureMouse();
                e.Handled = true;
                return;
            }

            var eventArgs = new DataPointSelectionChangedEventArgs(this);
            OnDataPointClicked(eventArgs);
            e.Handled = true;
        }

        /// <summary>
        /// Invoked when an unhandled MouseMove attached event occurs. 
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e == null)
                throw new ArgumentNullException("e");

            // Moves only matter during a capture begun by a Ctrl-click.
            if (!IsMouseCaptured)
                return;

            var position = e.GetPosition(chartInternal.ChartFrontCanvas);

            if (!CanDrag)
                return;

            // isDragging makes ArrangePass copy currentLocation into UpdatedTargetPoint.
            isDragging = true;
            currentLocation = position;

            ArrangePass();
        }

        /// <summary>
        /// Invoked when an unhandled MouseLeftButtonUp routed event is raised on this element. Implement this method to add class handling for this event. 
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (e == null)
                throw new ArgumentNullException("e");

            // A drag is finished only if the mouse is still captured; otherwise the release is
            // left unhandled.
            if (!(CanDrag && IsMouseCaptured))
            {
                if (IsMouseCaptured)
                    ReleaseMouseCapture();
                return;
            }

            var position = e.GetPosition(chartInternal.ChartFrontCanvas);
            
            currentLocation = position;

            ArrangePass();

            // ArrangePass runs before releasing capture, so the final position is stored while
            // isDragging is still true.
            ReleaseMouseCapture();

            isDragging = false;
            // Raised after the drag ends so listeners see the final UpdatedTargetPoint.
            RaisePropertyChanged();
            e.Handled = true;
        }

        /// <summary>
        /// Called when on data point clicked.
        /// </summary>
        /// <param name="e">The <see cref="Chart.DataPointSelectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnDataPointClicked(DataPointSelectionChangedEventArgs e)
        {
            if (IsDataPointSelectionEnabled)
            {
                if (!isSelected)
                {
                    // IsJustNowNotSelected, when set, blocks a click from selecting an unselected
                    // point; deselection is not affected.
                    if (!IsJustNowNotSelected)
                    {
                        isSelected = true;
                        ApplyDataPointSelectionTemplate();
                        if (DataPointSelectionChanged != null)
                        {
                            DataPointSelectionChanged(this, e);
                        }
                    }
                }
                else
                {
                    isSelected = false;
                    ApplyDataPointUnselectionTemplate();
                    if (DataPointSelectionChanged != null)
                    {
                        DataPointSelectionChanged(this, e);
                    }
                }
            }
            // Redrawn even when selection is disabled.
            ArrangePass();
        }

        /// <summary>
        /// Called when on data point highlight changed.
        /// </summary>
        /// <param name="e">The <see cref="Chart.DataPointHighlightChangedEventArgs"/> instance containing the event data.</param>
        private void OnDataPointHighlightChanged(DataPointHighlightChangedEventArgs e)
        {
            if (isHighlighted)
            {
                HighlightCurveChanged(true);
                if (DataPointHighlightChanged != null)
                {
                    DataPointHighlightChanged(this, e);
                }
            }
            else
            {
                HighlightCurveChanged(false);
                if (DataPointHighlightChanged != null)
                {
                    DataPointHighlightChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Highlights the curve.
        /// </summary>
        /// <param name="isCurveHighlighted">if set to <c>true</c> [is curve highlighted].</param>
        internal void HighlightCurveChanged(bool isCurveHighlighted)
        {
            if (isCurveHighlighted)
            {
                // doCopy is cleared only during unselection so the saved unhighlighted style is
                // not overwritten with the selection look.
                if (doCopy)
                {
                    CopyDataPointMarkerStyles(unHighlightMarkerStyle, PointMarker);
                }

                 if (DataPointMarkerHighlightStyle != null)
                    ApplyDataPointMarkerSelectionStyle(DataPointMarkerHighlightStyle, true);
                else
                    ApplyDefaultDataPointMarkerHighlightStyle(true);
            }
            else
            {
                // Restores the style saved when the highlight began.
                ApplyDataPointMarkerSelectionStyle(unHighlightMarkerStyle, false);
            }
            ArrangePass();
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            if (DataPointPositionChanged != null)
                DataPointPositionChanged(this, new EventArgs());
        }
        #endregion
        #region --- Override members ---

        /// <summary>
        /// Gets the number of visual child elements within this element.
        /// </summary>
        /// <value></value>
        /// <returns>The number of visual child elements within this element.
        ///   </returns>
        protected override int VisualChildrenCount
        {
            get { return children.Count; }
        }


        /// <summary>
        /// Adds a visual.
        /// </summary>
        /// <param name="visual">The visual.</param>
        internal void AddVisual(Visual visual)
        {
            children.Add(visual);
        }

        /// <summary>
        /// Overrides <see cref="M:System.Windows.Media.Visual.GetVisualChild(System.Int32)"/>, and returns a child at the specified index from a collection of child elements.
        /// </summary>
        /// <param name="index">The zero-based index of the requested child element in the collection.</param>
        /// <returns>
        ///  The requested child element. This should not return null; 
        ///  if the provided index is out of range, an exception is thrown.
        ///   </returns>
        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                LoggerProvider.Logger.Error("Array index out of range, GetVisualChild");
                throw new ArgumentOutOfRangeException("index");
            }

            return children[index];
        }

        #endregion
        #region --- Helpers ---

        /// <summary>
        /// Measures the pass.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        public void MeasurePass()
        {
        }

        /// <summary>
        /// Arranges the pass.
        /// </summary>
        public void ArrangePass()
        {
            children.Clear();

            // The marker is drawn from a copy of PointMarker so later style edits do not alter the
            // visual already added.
            if (PointMarker.Visibility)
            {
                var marker = MarkerGeometryCreator.GetMarkerGeometryInstance(PointMarker.Style);
                PointStyle newPointMarkerStyle = new PointStyle
                {
                    Brush = PointMarker.Brush,
                    Pen = PointMarker.Pen,
                    Size = PointMarker.Size,
                    Style = PointMarker.Style,
                    Visibility = PointMarker.Visibility
                };

                if (isDragging)
                {
                    UpdatedTargetPoint = currentLocation;
                }

                children.Add(marker.GetGeometryVisual(UpdatedTargetPoint, newPointMarkerStyle));
            }

            // PointLabel must not be null; the constructor accepts it without a check.
            if (PointLabel.Visibility)
            {
                children.Add(LabelGeometry.GetGeometryVisual(PointLabel, UpdatedTargetPoint));
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposal only clears the visuals; the flag makes repeated calls do nothing.
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }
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

        /// <summary>
        /// Gets the default marker heighlight style.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private PointStyle GetDefaultMarkerHeighlightStyle()
        {
            return  new PointStyle
            {
                Visibility = true,
                Brush = new SolidColorBrush(Colors.Yellow),
                Pen = new Pen(new SolidColorBrush(Colors.Red), 2.0)
            };
        }

        /// <summary>
        /// Gets the default marker selection style.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        internal PointStyle GetDefaultMarkerSelectionStyle()
        {
            return new PointStyle
            {
                Visibility = true,
                Brush = new SolidColorBrush(Colors.Green),
                Pen = new Pen( new SolidColorBrush(Colors.Red), 2.0)
            };
        }
      
        /// <summary>
        /// Applies the data point unselection template.
        /// </summary>
        private void ApplyDataPointUnselectionTemplate()
        {
            if (IsDataPointHighlighted)
            {
                // When unselected while hovered, the pre-selection style becomes the new base and
                // the highlight is reapplied on top of it.
                doCopy = false;
                CopyDataPointMarkerStyles(unHighlightMarkerStyle, unSelectMarkerStyle);
                HighlightCurveChanged(true);
                doCopy = true;
            }
            else
            {
                ApplyDataPointMarkerSelectionStyle(unSelectMarkerStyle, false);
            }
            ArrangePass();
        }

        /// <summary>
        /// Applies the data point selection template.
        /// </summary>

        private void ApplyDataPointSelectionTemplate()
        {
            ApplyDataPointStyle();
        }

        /// <summary>
        /// Applies the data point style.
        /// </summary>

        private void ApplyDataPointStyle()
        {
            // The style to restore on unselection is the pre-hover one if the point is hovered, so
            // unselecting does not keep highlight sizes.
            CopyDataPointMarkerStyles(unSelectMarkerStyle, IsDataPointHighlighted ? unHighlightMarkerStyle : PointMarker);

            if (DataPointMarkerSelectionStyle != null)
            {
                ApplyDataPointMarkerSelectionStyle(DataPointMarkerSelectionStyle);
            }
            else
            {
                ApplyDefaultDataPointMarkerSelectionStyle();
            }

            if (IsDataPointHighlighted)
            {
                // After selection the hover restore target is updated to the selected look.
                CopyDataPointMarkerStyles(unHighlightMarkerStyle, PointMarker);
            }
        }

        /// <summary>
        /// Applies the default data point marker selection style.
        /// </summary>
        private void ApplyDefaultDataPointMarkerSelectionStyle()
        {
            DataPointStyle datapointSelectionStyle = GetDefaultDataPointSelectionStyle();
            
            PointMarker.Pen = datapointSelectionStyle.Pen;
            PointMarker.Brush = datapointSelectionStyle.Brush;
            PointMarker.Size = datapointSelectionStyle.Size;
        }

        /// <summary>
        /// Gets the default data point selection style.
        /// </summary>
        /// <returns></returns>
        internal static DataPointStyle GetDefaultDataPointSelectionStyle()
        {
            var markerStyle = new DataPointStyle();
            var pen = new Pen(Brushes.DarkOrange, 1.0) { DashStyle = DashStyles.Solid };
            markerStyle.Brush = Brushes.DarkOrange;
            markerStyle.Size = new Size(4,4);
            markerStyle.Pen = pen;
            return markerStyle;
        }

        /// <summary>
        /// Applies the default data point marker highlight style.
        /// </summary>
        /// <param name="isMarkerHighlighted">if set to <c>true</c> [is marker highlighted].</param>
        private void ApplyDefaultDataPointMarkerHighlightStyle(bool isMarkerHighlighted = false)
        {
            PointStyle datapointHighlightStyle = GetDefaultDataPointHighlightStyle();
            ValidateAndApplyDataPointMarkerSizeAndStyle(datapointHighlightStyle, isMarkerHighlighted);
            PointMarker.Brush = datapointHighlightStyle.Brush;
        }

        /// <summary>
        /// Gets the default data point highlight style.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private PointStyle GetDefaultDataPointHighlightStyle()
        {
            var markerStyle = new PointStyle();
            var pen = new Pen(Brushes.DarkRed, 1.0) { DashStyle = DashStyles.Solid };
            markerStyle.Pen = pen;
            markerStyle.Brush = Brushes.DarkRed;
            markerStyle.Size = new Size(2,2);
            return markerStyle;
        }

        /// <summary>
        /// Copies the data point marker styles.
        /// </summary>
        /// <param name="pointStyle">The source point style.</param>
        /// <param name="sourcePointStyle">The destination point style.</param>
        private static void CopyDataPointMarkerStyles(PointStyle pointStyle, PointStyle sourcePointStyle)
        {
            pointStyle.Brush = sourcePointStyle.Brush;
            pointStyle.Pen = sourcePointStyle.Pen;
            pointStyle.Size = sourcePointStyle.Size;
            pointStyle.Style = sourcePointStyle.Style;
        }

        /// <summary>
        /// Applies the data point marker selection style.
        /// </summary>
        /// <param name="pointStyle">The point style.</param>
        /// <param name="highlighted">if set to <c>true</c> [highlighted].</param>
        private void ApplyDataPointMarkerSelectionStyle(PointStyle pointStyle, bool highlighted = false)
        {
            // A null brush in the source keeps the current brush.
            if (pointStyle.Brush != null)
                PointMarker.Brush = pointStyle.Brush;

            ValidateAndApplyDataPointMarkerSizeAndStyle(pointStyle, highlighted);
        }

        /// <summary>
        /// Validates the and applies the data point marker size and style.
        /// </summary>
        /// <param name="pointStyle">The point style.</param>
        /// <param name="highlighted">if set to <c>true</c> [highlighted].</param>
        private void ValidateAndApplyDataPointMarkerSizeAndStyle(PointStyle pointStyle, bool highlighted)
        {
            if (highlighted)
            {
                if (pointStyle.Pen != null)
                {
                    // The highlight must stand out: if its pen is not thicker than the current
                    // one, and the current one is no thicker than before hovering, the pen is
                    // thickened by 1; e.g. current 2, highlight 2, saved 2 gives 3.
                    if (PointMarker.Pen != null && unHighlightMarkerStyle.Pen != null &&
                        (pointStyle.Pen.Thickness <= PointMarker.Pen.Thickness) && (unHighlightMarkerStyle.Pen.Thickness >= PointMarker.Pen.Thickness))
                    {
                        // This pen dereferences PointMarker.Pen and unHighlightMarkerStyle.Pen, so
                        // both must be non-null when highlighting.
                        var pen = new Pen(pointStyle.Pen.Brush, PointMarker.Pen.Thickness + 1.0);
                        PointMarker.Pen = pen;
                    }
                    else
                    {
                        PointMarker.Pen = pointStyle.Pen;
                    }
                }

                // Same rule for height: current 4, highlight 2, saved 4 gives height 5.
                if ((pointStyle.Size.Height <= PointMarker.Size.Height) && (unHighlightMarkerStyle.Size.Height >= PointMarker.Size.Height))
                {
                    var size = new Size(PointMarker.Size.Width, PointMarker.Size.Height + 1);
                    PointMarker.Size = size;
                }
                else
                {
                    PointMarker.Size = pointStyle.Size;
                }

                // Width is grown or taken from the highlight separately, keeping the height just
                // set.
                if ((pointStyle.Size.Width <= PointMarker.Size.Width) && (unHighlightMarkerStyle.Size.Width >= PointMarker.Size.Width))
                {
                    var size = new Size(PointMarker.Size.Width + 1, PointMarker.Size.Height);
                    PointMarker.Size = size;
                }
                else
                {
                    var size = new Size(pointStyle.Size.Width, PointMarker.Size.Height);
                    PointMarker.Size = size;
                }
            }
            else
            {
                // Unhighlighted restores copy pen, style and size wholesale; a null pen is copied
                // as is.
                PointMarker.Pen = pointStyle.Pen;
                PointMarker.Style = pointStyle.Style;
                PointMarker.Size = pointStyle.Size;
            }
        }

        #endregion
        #region --- Private members ---

        /// <summary>
        /// Chart internal interface.
        /// </summary>
        private readonly IChartControlInternal chartInternal;
        
        /// <summary>
        /// Flag to decide Do copy or not.
        /// </summary>
        bool doCopy = true;
        
        /// <summary>
        /// Defines whether this instance is disposed.
        /// </summary>
        bool disposed;

        /// <summary>
        /// Children visual collection.
        /// </summary>
        VisualCollection children;
        
        /// <summary>
        /// Current location of the data point
        /// </summary>
        Point currentLocation;
        
        /// <summary>
        /// Defines whether the data point is dragging or not.
        /// </summary>
        bool isDragging;
        
        /// <summary>
        /// Defines whether the data point is highlighted or not.
        /// </summary>
        bool isHighlighted;
        
        /// <summary>
        /// Defines whether the data point is selected or not.
        /// </summary>
        bool isSelected;
        
        /// <summary>
        /// Internal data point style
        /// </summary>
        PointStyle pointMarker;

        /// <summary>
        /// Unhighlighted marker markerstyle;
        /// </summary>
        PointStyle unHighlightMarkerStyle;

        /// <summary>
        /// Unselected marker style.
        /// </summary>
        PointStyle unSelectMarkerStyle;

        /// <summary>
        /// Target data point.
        /// </summary>
        private Point targetPoint;
        #endregion
    }

    /// <summary>
    /// Event argument for DataPoint.SelectionChange event.
    /// </summary>
    public class DataPointSelectionChangedEventArgs : EventArgs, IDisposable
    {
        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="dataPoint">The data point.</param>
        /// <param name="clickedPosition">The clicked position.</param>
        /// <param name="isValidClickPosition">if set to <c>true</c> [is valid click position].</param>
        public DataPointSelectionChangedEventArgs(DataPointMarker dataPoint, Point clickedPosition, bool isValidClickPosition)
        {
            this.dataPoint = dataPoint;
            this.clickedPosition = clickedPosition;
            this.isValidClickPosition = isValidClickPosition;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="dataPoint">The data point.</param>
        public DataPointSelectionChangedEventArgs(DataPointMarker dataPoint)
        {
            this.dataPoint = dataPoint;
        }

        #endregion
        #region --- Properties ---

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        /// Gets the data point.
        /// </summary>
        /// <value>The data point.</value>
        public DataPointMarker DataPoint
        {
            get { return dataPoint; }
        }

        /// <summary>
        /// Gets the clicked position.
        /// </summary>
        /// <value>The clicked position.</value>
        public Point ClickedPosition
        {
            get { return clickedPosition; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid click position.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is valid click position; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidClickPosition
        {
            get { return isValidClickPosition; }
        }

        #endregion
        #region --- Methods ---

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                // Disposing these event args also disposes the marker they carry, clearing its
                // visuals.
                if (disposing && dataPoint != null)
                {
                    dataPoint.Dispose();
                }

                Disposed = true;
            }
        }

        #endregion
        #region --- Private members ---

        /// <summary>
        /// Clicked position.
        /// </summary>
        private readonly Point clickedPosition;
        
        /// <summary>
        /// Selected data point marker.
        /// </summary>
        private readonly DataPointMarker dataPoint;
        
        /// <summary>
        /// Valid click position.
        /// </summary>
        private readonly bool isValidClickPosition;
        
        /// <summary>
        /// disposed flag.
        /// </summary>
        private bool disposed;

        #endregion
    }

    /// <summary>
    /// Event argument for DataPoint.HighlightChange event.
    /// </summary>
    public class DataPointHighlightChangedEventArgs : EventArgs, IDisposable
    {
        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointHighlightChangedEventArgs"/> class.
        /// </summary>
        /// <param name="dataPoint">The data point.</param>
        public DataPointHighlightChangedEventArgs(DataPointMarker dataPoint)
        {
            this.dataPoint = dataPoint;
        }

        #endregion
        #region --- Properties ---

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        /// Gets the data point.
        /// </summary>
        /// <value>The data point.</value>
        public DataPointMarker DataPoint
        {
            get { return dataPoint; }
        }

        #endregion
        #region --- Methods ---

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                // Disposing these event args also disposes the carried marker.
                if (disposing && dataPoint != null)
                {
                    dataPoint.Dispose();
                }

                Disposed = true;
            }
        }

        #endregion
        #region --- Private members ---

        /// <summary>
        /// Data point marker.
        /// </summary>
        private readonly DataPointMarker dataPoint;
        
        /// <summary>
        /// disposed flag
        /// </summary>
        private bool disposed;
        #endregion
    }
}
