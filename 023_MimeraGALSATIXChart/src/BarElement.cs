using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Utility;


namespace Mimera.GALSATIX.Chart
{

    /// <summary>
    /// One bar of a bar curve; draws the bar, an optional marker and an optional label, and owns
    /// highlight and selection state plus the style swaps that go with them.
    /// </summary>
    public class BarElement : FrameworkElement
    {
        #region InternalStyle structure

        private readonly VisualCollection children;
        /// <summary>
        /// unHighlightBarStyle holds the look from before highlighting and unSelectBarStyle the
        /// look from before selection; both are only read back when the state is removed.
        /// </summary>
        private readonly BarStyle unHighlightBarStyle;
        private readonly BarStyle unSelectBarStyle;

        /// <summary>
        /// Checks if the curve highlight state is true
        /// </summary>
        internal bool ParentHighlightState;

        /// <summary>
        /// Checks if the curve selected state is true
        /// </summary>
        internal bool ParentSelectionState;

        /// <summary>
        /// The point at which the DataPoint exists.
        /// </summary>
        public Point Point;

        /// <summary>
        /// The target position at which the visual children exists.
        /// </summary>
        internal Point TargetPoint;

        /// <summary>
        /// The target rectangle bounding the bar.
        /// </summary>
        internal Rect TargetRect;

        #endregion InternalStyle structure

        #region Changing, Changed Event

        /// <summary>
        /// Gets the Bar drawing rect.
        /// </summary>
        public Rect BarDrawing
        {
            get { return TargetRect; }
        }

        private BarStyles curveStyles;

        /// <summary>
        /// Gets the bar styles which has the information of how the bar has to be plotted.
        /// </summary>
        public BarStyles BarStyles
        {
            get { return curveStyles; }

            set
            {
                if (curveStyles == value)
                {
                    return;
                }
                curveStyles = value;

                // The handler is never detached from a replaced style set, so an old style set
                // keeps this element alive and still triggers redraws.
                if (curveStyles != null)
                {
                    curveStyles.PropertyChanged += CurveVisualPropertyChanged;
                }
            }
        }

        /// <summary>
        /// localStyle is rebuilt here but ArrangePass draws from BarStyles and MarkerStyles
        /// directly.
        /// </summary>
        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            localStyle = GetStyleInitialized(IsSelected
                ? ElementStyleState.Selected
                : ElementStyleState.Default);
            MeasurePass();
            ArrangePass();
        }

        /// <summary>
        /// Forces a redrawing of the DataPointElement
        /// </summary>
        public void Redraw()
        {
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            MeasurePass();
            ArrangePass();
        }

        private InternalStyle localStyle;

        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            switch (styleTypes)
            {
                case ElementStyleState.Default:
                    return new InternalStyle(curveStyles.DefaultStyle, MarkerStyles.DefaultStyle, LabelStyle);
                case ElementStyleState.Highlighted:
                    return new InternalStyle(curveStyles.HighlightStyle, MarkerStyles.HighlightStyle, LabelStyle);
                case ElementStyleState.Selected:
                    return new InternalStyle(curveStyles.SelectionStyle, MarkerStyles.SelectionStyle, LabelStyle);
                default:
                    return new InternalStyle(curveStyles.DefaultStyle, MarkerStyles.DefaultStyle, LabelStyle);
            }
        }

        /// <summary>
        /// Gets or sets the style used for Guideline
        /// </summary>
        public PointStyles MarkerStyles { get; set; }

        public LabelStyle LabelStyle { get; set; }

        public bool IsSelectionEnabled { get; set; }

        public bool IsHighlightingEnabled { get; set; }

        /// <summary>
        /// Gets or sets the value of where the datapoint is positioned in the bar. 
        /// This is used for adjusting the label position.
        /// </summary>
        internal DataPointPositionOnBar DataPointPositionOnBar { get; set; }

        private bool isHighlighted;

        /// <summary>
        /// Gets or sets the highlight state of the DIataPointElement.
        /// </summary>
        public bool IsHighlighted
        {
            get { return isHighlighted; }
            set
            {
                // A programmatic change goes through if either the parent state or the element
                // flag allows it, whereas mouse hover needs both.
                if (!ParentHighlightState && !IsHighlightingEnabled)
                {
                    return;
                }
                // Nothing is raised when the value does not change, so no duplicate events are
                // sent.
                if (IsHighlighted == value) return;
                isHighlighted = value;
                OnBarHighlightChanged(new BarHighlightChangedEventArgs(this));
            }
        }

        private bool isSelected;

        /// <summary>
        /// Gets or sets the selection state of the DataPointElement.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }

            set
            {
                if (!ParentSelectionState && !IsSelectionEnabled)
                {
                    return;
                }
                if (isSelected == value) return;
                isSelected = value;
                OnBarSelectionChanged(new BarSelectionChangedEventArgs(this));
            }
        }

        public double BarWidth { get; set; }

        internal bool IsBarVisible { get; set; }

        /// <summary>
        /// Gets or sets the option where the labels are attached to the top, bottom,center of the bars.
        /// </summary>
        public LabelAttachOptions AttachOptions { get; set; }

        #endregion Changing, Changed Event

        #region Constructor

        /// <summary>
        /// Defines a new instance of <see cref="BarElement"/>.
        /// </summary>
        public BarElement()
        {
            children = new VisualCollection(this);
            BarStyles = CurveSelectionAndHighlightHelper.GetBarStyle();
            MarkerStyles = new PointStyles();
            LabelStyle = new LabelStyle();
            unHighlightBarStyle = new BarStyle();
            unSelectBarStyle = new BarStyle();
            AttachOptions = LabelAttachOptions.Top;
            IsBarVisible = true;
            Focusable = true;
        }

        #endregion Constructor

        protected override int VisualChildrenCount
        {
            get
            {
                return children.Count;
            }
        }
        /// <summary>
        /// Null and duplicate visuals are skipped, because a Visual can have only one parent.
        /// </summary>
        internal void AddVisual(Visual visual)
        {
            if (visual == null || children.Contains(visual))
            {
                return;
            }
            children.Add(visual);
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return children[index];
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        public void MeasurePass()
        {
            
        }

        /// <summary>
        /// Every child is rebuilt on each pass; the bar always comes first, then the marker, then
        /// the label.
        /// </summary>
        public void ArrangePass()
        {
            children.Clear();

            if (!IsBarVisible)
            {
                return;
            }

            // Highlight and selection are shown by copying their brush and pen into DefaultStyle,
            // so drawing only ever reads DefaultStyle.
            children.Add(BarCurveGeometry.GetBarGeometryVisual(TargetRect, BarStyles.DefaultStyle));

            if (MarkerStyles.DefaultStyle.Visibility)
            {
                var markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(MarkerStyles.DefaultStyle.Style);
                children.Add(markerGeometry.GetGeometryVisual(TargetPoint, MarkerStyles.DefaultStyle));
            }

            if (LabelStyle.Visibility)
            {
                var labelText = LabelStyle.Text;
                bool isTruncated = false;
                children.Add(
                    LabelGeometry.GetGeometryVisual(LabelStyle, GetTargetPointForLabel(), TargetRect.Width,
                        ref isTruncated));
                // The tooltip is set only when the label is truncated and is not cleared later
                // when it fits.
                if (isTruncated)
                {
                    ToolTip = labelText;
                }
            }
        }

        /// <summary>
        /// Example: with the target at (50,10), a rect from Top 10 to Bottom 90 and Width 20,
        /// Center gives Y = 50, and a point on the Left edge moves X to 60.
        /// </summary>
        private Point GetTargetPointForLabel()
        {
            var point = new Point(TargetPoint.X, TargetPoint.Y);

            switch (AttachOptions)
            {
                case LabelAttachOptions.Center:
                    point.Y = TargetRect.Top + (TargetRect.Bottom - TargetRect.Top) / 2;
                    break;

                case LabelAttachOptions.Bottom:
                    point.Y = TargetRect.Bottom;
                    break;
            }

            switch (DataPointPositionOnBar)
            {
                case DataPointPositionOnBar.Left:
                    point.X = point.X + TargetRect.Width / 2;
                    break;

                case DataPointPositionOnBar.Right:
                    point.X = point.X - TargetRect.Width / 2;
                    break;
            }

            return point;
        }

        #region Event

        /// <summary>
        /// This event is raised when the bar element is selected/unselected.
        /// </summary>
        public event EventHandler<BarSelectionChangedEventArgs> BarSelectionChanged;

        /// <summary>
        /// This event is raised when the bar element is highlighted/dehighlighted.
        /// </summary>
        public event EventHandler<BarHighlightChangedEventArgs> BarHighlightChanged;

        /// <summary>
        /// BarElement state is notified to BarCurve
        /// </summary>
        public event EventHandler<BarStatusChangedEventArgs> BarStatusChanged;

        #endregion Event
        #region Public interface

        /// <summary>
        /// Called when the Mouse is over the visual.
        /// </summary>
        /// <param name="e"><see cref="DependencyPropertyChangedEventArgs"/> that
        /// contains the event data</param>
        protected override void OnIsMouseDirectlyOverChanged(
            DependencyPropertyChangedEventArgs e)
        {
            base.OnIsMouseDirectlyOverChanged(e);
            // Hover needs both the parent state and the element flag, which is stricter than the
            // IsHighlighted setter.
            if (!ParentHighlightState || !IsHighlightingEnabled)
            {
                return;
            }
            if (IsMouseDirectlyOver)
            {
                // The field is written before raising the event, so OnBarHighlightChanged sees the
                // new value and can undo it.
                if (isHighlighted != true)
                {
                    isHighlighted = true;
                    OnBarHighlightChanged(new BarHighlightChangedEventArgs(this));
                }
            }
            else if (isHighlighted)
            {
                isHighlighted = false;
                OnBarHighlightChanged(new BarHighlightChangedEventArgs(this));

            }
            // If Handled rolled the change back and returned early, the redraw happens here
            // anyway.
            ArrangePass();
        }
        #endregion Public interface

        #region Interal Public interface

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // This check comes after base has already used e.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // A double-click does not toggle the selection again.
            if (e.ClickCount != 1) return;
            if (ParentSelectionState && IsSelectionEnabled)
            {
                // A click toggles the selection and skips the setter, needing both parent state
                // and flag.
                isSelected = !isSelected;
                OnBarSelectionChanged(new BarSelectionChangedEventArgs(this));
            }
        }

        /// <summary>
        /// This method called for Binding The PointElement Mode State To Curve 
        /// </summary>
        /// <param name="e"></param>
        internal void OnBarSelectionChanged(BarSelectionChangedEventArgs e)
        {
            if (isSelected)
            {
                if (BarSelectionChanged != null)
                {
                    BarSelectionChanged(this, e);
                }
                // Handled puts the old value back and returns before the style swap, the status
                // event and the redraw.
                if (e.Handled) { isSelected = !isSelected; return; }
                SelectionBarChanged(true);
            }
            else
            {
                if (BarSelectionChanged != null)
                {
                    BarSelectionChanged(this, e);
                }
                if (e.Handled) { isSelected = !isSelected; return; }
                SelectionBarChanged(false);
            }

            if (BarStatusChanged != null)
            {
                // BarStatusChanged fires only after the change has been accepted and the styles
                // applied.
                var e2 = new BarStatusChangedEventArgs(this, OperationTypes.Selection);
                BarStatusChanged(this, e2);
            }
            ArrangePass();
        }

        /// <summary>
        /// This method called for Binding The PointElement Mode State To Curve 
        /// </summary>
        /// <param name="e"></param>
        internal void OnBarHighlightChanged(BarHighlightChangedEventArgs e)
        {
            if (isHighlighted)
            {
                if (BarHighlightChanged != null)
                {
                    BarHighlightChanged(this, e);
                }
                // Handled puts the old highlight value back and skips the style change and the
                // redraw.
                if (e.Handled) { isHighlighted = !isHighlighted; return; }
                HighlightBarChanged(true);
            }
            else
            {
                if (BarHighlightChanged != null)
                {
                    BarHighlightChanged(this, e);
                }
                if (e.Handled) { isHighlighted = !isHighlighted; return; }
                HighlightBarChanged(false);
            }
            ArrangePass();
        }


        #endregion Interal Public interface
        #region Private Methods
        /// <summary>
        /// This method is for highlighting bar curve
        /// </summary>
        /// <param name="isCurveHighlighted"></param>
        internal void HighlightBarChanged(bool isCurveHighlighted)
        {
            if (isCurveHighlighted)
            {
                // The current look is saved before highlighting so RestoreHighlight can bring it
                // back.
                CopyBeforChangingHighlight();
                ApplyBarHighlightStyle();
            }
            else
            {
                RestoreHighlight();
            }
        }

        /// <summary>
        /// This method is for selecting markers.
        /// </summary>
        /// <param name="isCurveSelected"></param>
        internal void SelectionBarChanged(bool isCurveSelected)
        {
            if (isCurveSelected)
            {
                CopyBeforChangingSelection();
                ApplyBarSelectionStyle();
            }
            else
            {
                ApplyBarUnselectionStyle();
            }
        }
        /// <summary>
        /// This method is for applying restoring the previous style
        /// </summary>
        private void RestoreHighlight()
        {
            // When the bar is still selected, removing the highlight shows the selection style
            // instead of the saved look.
            if (isSelected)
            {
                BarStyles.DefaultStyle.Brush = BarStyles.SelectionStyle.Brush;
                BarStyles.DefaultStyle.Pen = BarStyles.SelectionStyle.Pen;
            }
            else
            {
                BarStyles.DefaultStyle.Brush = unHighlightBarStyle.Brush;
                BarStyles.DefaultStyle.Pen = unHighlightBarStyle.Pen;
            }
        }

        /// <summary>
        /// This method is for applying highlight style on bar
        /// </summary>
        private void ApplyBarHighlightStyle()
        {
            BarStyles.DefaultStyle.Brush = BarStyles.HighlightStyle.Brush;
            BarStyles.DefaultStyle.Pen = BarStyles.HighlightStyle.Pen;
        }

        /// <summary>
        /// This method is for copying before changing highlight to unchanigng highlight
        /// </summary>
        private void CopyBeforChangingHighlight()
        {
            unHighlightBarStyle.Brush = BarStyles.DefaultStyle.Brush;
            unHighlightBarStyle.Pen = BarStyles.DefaultStyle.Pen;
        }

        /// <summary>
        /// This method is for copying before changing Selection to unSelecting Selection
        /// </summary>
        private void CopyBeforChangingSelection()
        {
            // While highlighted, DefaultStyle holds the highlight look, so the look from before
            // the highlight is saved instead.
            if (isHighlighted)
            {
                unSelectBarStyle.Brush = unHighlightBarStyle.Brush;
                unSelectBarStyle.Pen = unHighlightBarStyle.Pen;
            }
            else
            {
                unSelectBarStyle.Brush = BarStyles.DefaultStyle.Brush;
                unSelectBarStyle.Pen = BarStyles.DefaultStyle.Pen;
            }
        }

        /// <summary>
        /// This method is for applying selection style on bar
        /// </summary>
        private void ApplyBarSelectionStyle()
        {
            BarStyles.DefaultStyle.Brush = BarStyles.SelectionStyle.Brush;
            BarStyles.DefaultStyle.Pen = BarStyles.SelectionStyle.Pen;
        }

        /// <summary>
        /// This method is for applying unselection  style on bar
        /// </summary>
        private void ApplyBarUnselectionStyle()
        {
            // While highlighted, the saved look from before highlighting is replaced too, so
            // ending the highlight later does not bring back the selection look.
            if (isHighlighted)
            {
                unHighlightBarStyle.Brush = unSelectBarStyle.Brush;
                unHighlightBarStyle.Pen = unSelectBarStyle.Pen;
                BarStyles.DefaultStyle.Brush = unHighlightBarStyle.Brush;
                BarStyles.DefaultStyle.Pen = unHighlightBarStyle.Pen;
            }
            else
            {
                BarStyles.DefaultStyle.Brush = unSelectBarStyle.Brush;
                BarStyles.DefaultStyle.Pen = unSelectBarStyle.Pen;
            }
        }

        #endregion Private Methods
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;
        /// <summary>
        /// Only clears the visual children; FrameworkElement has no disposal of its own.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposed) return;
                if (disposing)
                {
                    // dispose the managed resources
                    if (children != null) children.Clear();
                }
                disposed = true;
            }
        }
        #endregion IDisposable Members

        #region InternalStyle Struct

        /// <summary>
        /// Immutable group of the bar, marker and label styles for one visual state.
        /// </summary>
        private struct InternalStyle
        {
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
                get { return curveStyle; }
            }

            public PointStyle MarkerStyle
            {
                get { return markerStyle; }
            }

            public LabelStyle Label
            {
                get { return label; }
            }
        }
        #endregion InternalStyle Struct
    }

    

    /// <summary>
    /// Represents the class with bar's information and the operation done in bar.
    /// </summary>
    public class BarStatusChangedEventArgs : EventArgs, IDisposable
    {

        #region Constructor

        /// <summary>
        /// Binds individual  bar element and its operation methods
        /// </summary>
        /// <param name="barElement">barElement reference</param>
        /// <param name="barOperationType">barOperation reference</param>
        public BarStatusChangedEventArgs(BarElement barElement, OperationTypes barOperationType)
        {
            // Element may be null; Dispose skips it in that case.
            Element = barElement;
            BarOperationType = barOperationType;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Bar element.
        /// </summary>
        public BarElement Element { get; private set; }

        public OperationTypes BarOperationType { get; private set; }
        #endregion

        #region Methods

        #region Disposable Members
        #region IDisposable Members

        /// <summary>
        /// The flag for disposing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Gets a value indicating whether the instance is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        /// Disposes the curve bar.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the curve bar.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed) return;
                if (disposing)
                {
                    // Disposing these args also disposes the bar element they refer to.
                    if (Element != null) Element.Dispose();
                }

                Disposed = true;
            }
        }
        #endregion IDisposable Members
        #endregion
        #endregion
    }
}

namespace Mimera.GALSATIX.Chart
{
    #region Dataset

    /// <summary>
    /// Represents the class which holds the 'Point' and its informative structures.
    /// </summary>
    public class PointStatusChangedEventArgs : EventArgs, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Binds individual  point element and its operation methods
        /// </summary>
        /// <param name="dataPointElement">pointElement reference</param>
        /// <param name="operationType">pointOperation reference</param>
        public PointStatusChangedEventArgs(DataPointElement dataPointElement, OperationTypes operationType)
        {
            Element = dataPointElement;
            OperationType = operationType;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Point element.
        /// </summary>
        public DataPointElement Element { get; private set; }

        public OperationTypes OperationType { get; private set; }
        #endregion

        #region Methods

        #region Disposable Members
        #region IDisposable Members

        /// <summary>
        /// The flag for disposing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Gets a value indicating whether the instance is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        /// Disposes the curve point.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the curve point.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed) return;
                if (disposing)
                {
                    // Disposing these args also disposes the point element they refer to.
                    if (Element != null) Element.Dispose();
                }

                Disposed = true;
            }
        }
        #endregion IDisposable Members
        #endregion
        #endregion
    }

    #endregion Dataset
}
