using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using Mimera.GALSATIX.Chart.Utility;


namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class represent the Bar Curve. This is the new upcoming type of BarCurve 
    /// which has more features and can be customized on various parameters
    /// </summary>
    public sealed class InteractiveBarCurve : CurveBase, IBarCurveElement
    {
        #region Member Variables

        private double barWidth;
        private Dictionary<Point, BarElement> dictPointsAndStyle;
        private double maxBarWidth, minBarWidth;
        private Dictionary<Point, Point> pointsLibrary;
        private double singleBarPercentageWidth;
        private bool allowRedraw;
        private DataPointPositionOnBar dataPointPosition;
        private List<Point> pointsForPrevCurveInStack;
        private bool enableCurveFixedHeight;
        private double curveHeight;

        #endregion

        /// <summary>
        /// Gets or sets property to enable dynamic curve height.
        /// When true, the curve's height will be decided based on the "CurveHeight" property.
        /// All bar's height starts from origin upto a mentioned height from descriptor region.
        /// </summary>
        public bool EnableCurveFixedHeight
        {
            get
            {
                return enableCurveFixedHeight;
            }
            set
            {
                enableCurveFixedHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the curve, where Curve Height is measured from origin and descriptor region.
        /// Height of curve is calculated by considering percentage, where 100% is total height of the descriptor region.
        /// e.g 100% means , complete height of descriptor region is considered, = 50% means half the height of descriptor region is considered.
        /// </summary>
        public double CurveHeight
        {
            get { return curveHeight; }
            set { curveHeight = value; }
        }

        /// <summary>
        /// This property will reflect the bar width on the chart.
        /// User can bind BarWidth property with any external slider to adjust the width of the bars
        /// </summary>
        public double BarWidth
        {
            get
            { return barWidth; }
            set
            {
                // The width can only be set while manual width control is enabled; otherwise the
                // value is ignored.
                if (!IsControllingBarWidthEnabled)
                { return; }
                // Ignores an unchanged width. A difference of zero or less can only occur for an
                // equal value, or for NaN on either side.
                if (Math.Abs(barWidth - value) <= 0)
                { return; }
                // The value is clamped to [minBarWidth, MaxBarWidth]. MaxBarWidth follows the
                // front canvas width once a drawing handler exists.
                if (value > MaxBarWidth)
                    barWidth = MaxBarWidth;
                else if (value < minBarWidth)
                    barWidth = minBarWidth;
                else
                    barWidth = value;
                this.UpdateLayout();

            }
        }

        internal double MaxBarWidth
            {
            get
            {
                if (this.DrawingHandler != null)
                {
                    maxBarWidth = DrawingHandler.FrontCanvasReferenceWidth;
                    return maxBarWidth;
                }
                else
                    return maxBarWidth;
            }

            }
       

        private BarStyles curveStyles;
        /// <summary>
        /// This object defines how curve will look like in different visible states.
        /// </summary>
        public BarStyles CurveStyles
        {
            get
            {
                return curveStyles;
            }
            set
            {
                if (curveStyles == value)
                    return;

                curveStyles = value;
                // The handler is added to the new styles but never removed from the old ones, so
                // replaced styles can still trigger redraws.
                if (curveStyles != null)
                   curveStyles.PropertyChanged+=CurveVisualPropertyChanged;
            }
        }



        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (this.ChartControl == null) 
            return;
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        struct InternalStyle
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

        InternalStyle localStyle;

        InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            switch (styleTypes)
            {
                case ElementStyleState.Default:
                    return new InternalStyle(curveStyles.DefaultStyle, MarkerStyles.DefaultStyle, Label);

                case ElementStyleState.Highlighted:
                    return new InternalStyle(curveStyles.HighlightStyle, MarkerStyles.HighlightStyle, Label);

                case ElementStyleState.Selected:
                    return new InternalStyle(curveStyles.SelectionStyle, MarkerStyles.SelectionStyle, Label);

                default:
                    return new InternalStyle(curveStyles.DefaultStyle, MarkerStyles.DefaultStyle, Label);
            }
        }

        /// <summary>
        /// This object defines how markers will look like in different visible states.
        /// </summary>
        public PointStyles MarkerStyles
        {
            get;
            private set;
        }

        /// <summary>
        /// This Property provides the Label Style in which the label is displayed.
        /// </summary>
        public LabelStyle Label
        {
            get;
            set;
        }

        /// <summary>
        /// This Property provides user capabilites to choose individual style at each point of Bar.
        /// </summary>
        public bool IsIndividualBarStylingEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// This Property when enabled allows the user to control the width of the bar by mouse wheel or adjust the slider provided
        /// </summary>
        public bool IsControllingBarWidthEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// This Property when enabled will allow the user to delete the selected bars through UI( using "Delete" key).
        /// Note :This Property is enabled only when "IndependentBarSelection" is enabled.
        /// </summary>
        public bool IsDeletingElementUsingUIEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// This Property allows the user to modfy the position of the datapoint with respect to the bar.
        /// </summary>
        public DataPointPositionOnBar DataPointPositionOnBar
        {
            get { return dataPointPosition; }
            set { dataPointPosition = value; }
        }

        /// <summary>
        /// Gets or Sets Multiselect Property, when enabled users will  be able select multiple areas on canvas.
        /// </summary>
        public bool IsMultiselectEnabled
        {
            get; set;
        }
        /// <summary>
        /// This Property provides a collection of all the bars which are selected, even if "IndependentBarSelection" is not enabled.
        /// </summary>
        public List<BarElement> SelectedBars
        {
            get;
            private set;
        }

        /// <summary>
        /// This property will provide a collection of all the hidden bars.
        /// </summary>
        List<BarElement> HiddenBars
        {
            get;
            set;
        }

        /// <summary>
        /// This Property determines the position of Label on the bars , which provide multiple options.
        /// </summary>
        public LabelAttachOptions AttachOptions
        {
            get;
            set;
        }
        /// <summary>
        /// Set this property to apply selection on curve which will mark all bars as selected.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return IsCurveSelected;
            }
            set
            {
                // This has no effect unless curve selection is enabled; it then selects or clears
                // every bar.
                if (IsCurveSelected != value && IsCurveSelectedEnabled)
                {
                    IsCurveSelected = value;
                    if (IsCurveSelected)
                    {
                       SelectAllBars();
                    }
                    else
                    {
                      UnSelectAllBars();
                    }
                }
            }
        }

        /// <summary>
        /// Set this property to apply highlight on curve which will mark all bars as highlighted.
        /// </summary>
        public override bool IsHiglighted
        {
            get
            {
                return IsHighlighted;
            }
            set
            {
                if (IsHighlighted != value && IsHighlightedEnabled)
                {
                    IsHighlighted = value;
                    if (IsHighlighted)
                    {
                        HighlightAllBars();
                    }
                    else
                    {
                        UnHighlightAllBars();
                    }
                }
            }
        }

        internal bool AllowRedraw { get
            {
                return allowRedraw;
            }
            set
            {
                if (allowRedraw == value)
                    return;
                allowRedraw = value;
                // Turning redraw back on triggers a single redraw covering everything changed
                // while it was off.
                if(allowRedraw)
                 RedrawCurve();
            }
        }



        internal override IElementStyle CurrentCurveStyle => CurveStyles.DefaultStyle;

        /// <summary>
        /// Constructor for InteractiveBar Curve in where user will set the X and Y axis unit name
        /// </summary>
        /// <param name="unitNameX">X axis unit name of this curve.</param>
        /// <param name="unitNameY">Y axis unit name of this curve.</param>
        public InteractiveBarCurve(string unitNameX, string unitNameY) : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Constructor for InteractiveBar Curve in where user will set X and Y axis unit name
        /// </summary>
        /// <param name="unitNameX">X axis unit name of this curve.</param>
        /// <param name="unitNameY">Y axis unit name of this curve.</param>
        public InteractiveBarCurve(AxisUnitName unitNameX, AxisUnitName unitNameY) : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// This method initializes the memeber variables.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            // 25 is the percentage of available X space used as the width of a lone bar.
            singleBarPercentageWidth = 25;
            minBarWidth = 1;
            // This is the upper width limit used until the curve is attached and the front canvas
            // width is known.
            maxBarWidth = 700;
            CurveStyles = CurveSelectionAndHighlightHelper.GetBarStyle();
            MarkerStyles = new PointStyles();
            Label = new LabelStyle();
            enableCurveFixedHeight = false;
            this.CanUpdateAxisMinMax = true;
            dictPointsAndStyle = new Dictionary<Point, BarElement>();
            dataPointPosition = DataPointPositionOnBar.Center;
            SelectedBars = new List<BarElement>();
            AttachOptions = LabelAttachOptions.Top;
            IsIndividualBarStylingEnabled = false;
            this.Focusable = true;
            (this as IBarCurveElement).StackLevel = int.MinValue;
            pointsForPrevCurveInStack = new List<Point>();
            HiddenBars = new List<BarElement>();
        }

        /// <summary>
        /// This Method is executed when point collection of curve is changed. Triggers redraw of curve
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (SuspendUpdate || this.ChartControl == null)
            {
                return;
            }

            // Additions try an incremental draw first; removals and refreshes redraw the whole
            // curve.
            if (e.Action == CollectionChangeAction.Add)
            {
                if (UpdateNewlyAddedPoints())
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
        /// This Method is invoked when a Bar's selection status changed
        /// </summary>
        /// <param name="e"></param>
        private void OnBarStatusChanged(object sender,BarStatusChangedEventArgs e)
        {
            if (e.BarOperationType == OperationTypes.Selection)
            { PerformOperationOnSelection(e); }
            if (e.BarOperationType == OperationTypes.Deletion)
            {
                PerformOperationOnDeletion();
            }
        }
        /// <summary>
        /// This Method performs the task after deleting the bar, it removes the point from the collection.
        /// </summary>
        private void PerformOperationOnDeletion()
        {
            // Stacked bars are never deleted, since removing a point would break the layers
            // stacked above it.
            if (BarType == BarTypes.Stacked) { return; }
            RemovePoint(SelectedBars.Select(selectedBar => selectedBar.Point).ToList());
        }

        /// <summary>
        /// This Method performs the task after selecting the bar,
        /// - it deselects the already selected bars if Independent Selection is disabled
        /// - It appends the selected bars in a list.
        /// </summary>
        private void PerformOperationOnSelection(BarStatusChangedEventArgs e)
        {
            //Add only elements are selected
            if (e.Element.IsSelected)
            {
                // With multiselect off, clearing the other bars raises their own status events,
                // which remove them from SelectedBars. The list is copied first because it changes
                // during the loop.
                if (!SelectedBars.Contains(e.Element))
                {
                    //At any point of time only one bar can be selected when IsMultiselectEnabled is disabled.
                    if (!IsMultiselectEnabled)
                    {
                        List<BarElement> elementsToRemove = new List<BarElement>();
                        elementsToRemove.AddRange(SelectedBars);
                        foreach (BarElement newBarElement in elementsToRemove)
                        {
                            newBarElement.IsSelected = false;
                        }
                    }
                    SelectedBars.Add(e.Element);
                }
            }
            //Remove the selected bars which are unselected.
            if (!e.Element.IsSelected)
            {
                if (SelectedBars.Contains(e.Element))
                {
                    SelectedBars.Remove(e.Element);
                }
            }
        }

        /// <summary>
        /// On Keydown Operation is performed on the selected bars,if "Deleting Bar Option" is true
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e==null)
                throw new ArgumentNullException("e");
            if (e.Key == Key.Delete&& IsDeletingElementUsingUIEnabled)
            {
                PerformOperationOnDeletion();
            }
        }

        /// <summary>
        /// Handler method to provide rendering image for graphics presentation
        /// </summary>
        /// <returns></returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            List<DrawingVisual> drawingVisuals = new List<DrawingVisual>();

            if (this.Legend.Graphics != null)
            {
                double height = LegendGraphicsSize.Height;
                double width = LegendGraphicsSize.Width;
                //If Individual Bar Styling is enabled display the first and second bar on legends
                if (IsIndividualBarStylingEnabled)
                {
                    DrawingVisual drawingVisual = new DrawingVisual();

                    DrawingContext drawingContext = drawingVisual.RenderOpen();
                    // When individual styling is on and there are no bars, an empty list is
                    // returned. The DrawingVisual opened above is left unused.
                    if (dictPointsAndStyle.Count ==0)
                    {
                        return new List<DrawingVisual>();
                    }
                    // The legend shows two overlapping rectangles, drawn from the first two bars'
                    // default styles. With a single bar, that bar's style is used for both.
                    if (dictPointsAndStyle.Count > 1)
                    {
                        var barElement1 = dictPointsAndStyle.Values.ToList()[0];
                        var barElement2 = dictPointsAndStyle.Values.ToList()[1];
                        // The rectangles are laid out in fractions of the legend size, e.g. a
                        // 40x20 legend draws a 10..20 by 0..15 rectangle and a 20..30 by 5..15
                        // rectangle.
                        drawingContext.DrawRectangle(barElement1.BarStyles.DefaultStyle.Brush,
                        barElement1.BarStyles.DefaultStyle.Pen,
                            new Rect(new Point(width / 4, 0),
                                           new Point(width / 2, height* 0.75)));
                        drawingContext.DrawRectangle(barElement2.BarStyles.DefaultStyle.Brush,
                        barElement2.BarStyles.DefaultStyle.Pen,
                            new Rect(new Point(width / 2, height / 4),
                                            new Point(width * 0.75, height* 0.75)));
                    }
                    else
                    {
                        var barElement1 = dictPointsAndStyle.Values.ToList()[0];
                        drawingContext.DrawRectangle(barElement1.BarStyles.DefaultStyle.Brush,
                        barElement1.BarStyles.DefaultStyle.Pen,
                            new Rect(new Point(width / 4, 0),
                                           new Point(width / 2, height* 0.75)));
                        drawingContext.DrawRectangle(barElement1.BarStyles.DefaultStyle.Brush,
                        barElement1.BarStyles.DefaultStyle.Pen,
                            new Rect(new Point(width / 2, height / 4),
                                            new Point(width * 0.75, height* 0.75)));
                    }

                    drawingContext.Close();
                    drawingVisuals.Add(drawingVisual);
                }

                    //If Multibar Styling is disabled,display base bar on legends
                else
                {
                    if (this.CurveStyles.DefaultStyle.Visibility)
                    {
                        DrawingVisual drawingVisual = new DrawingVisual();

                        DrawingContext drawingContext = drawingVisual.RenderOpen();
                        drawingContext.DrawRectangle(this.CurveStyles.DefaultStyle.Brush,
                            this.CurveStyles.DefaultStyle.Pen, new Rect(new Point(width / 4, 0),
                                                                        new Point(width / 2,
                                                                                  height *
                                                                                  0.75)));
                        drawingContext.DrawRectangle(this.CurveStyles.DefaultStyle.Brush,
                            this.CurveStyles.DefaultStyle.Pen, new Rect(new Point(width / 2, height / 4),
                                                                        new Point(width * 0.75,
                                                                                  height *
                                                                                  0.75)));
                        drawingContext.Close();
                        drawingVisuals.Add(drawingVisual);
                    }
                }
            }

            return drawingVisuals;
        }

        #region Handle Bar Curve Custom Style
        /// <summary>
        /// It is an empty implementation as custom selection and unselection handling is not required on bar curve.
        /// </summary>
        internal override void ApplySelectionTemplate()
        {
        }

        /// <summary>
        /// It is an empty implementation as custom highlighting and unhighlighting handling is not required on bar curve.
        /// </summary>
        internal override void ApplyUnselectionTemplate()
        {
        }

        /// <summary>
        /// It is an empty implementation. To handle visual property change of BarCurve, curve data point collections changed handler, i.e CurvePointsCollectionChanged is used. As this method is invoked when selection status of the curve reflects. 
        /// </summary>
        internal override void SelectionCurveChanged(bool isSelected)
        {
        }

        /// <summary>
        /// It is an empty implementation. To handle visual property change of BarCurve, curve data point collections changed handler, i.e CurvePointsCollectionChanged is used. As this method is invoked when highlighting status of the curve reflects.
        /// </summary>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
        }
        #endregion
        /// <summary>
        /// Method to apply hiddden template for bar curve.
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            if (IsHidden)
            {
                CurveStyles.HighlightStyle.Visibility = false;
                CurveStyles.SelectionStyle.Visibility = false;
                CurveStyles.DefaultStyle.Visibility = false;
            }
            else
            {
                CurveStyles.HighlightStyle.Visibility = true;
                CurveStyles.SelectionStyle.Visibility = true;
                CurveStyles.DefaultStyle.Visibility = true;
            }
            //Apply visibility on legend.
            if (this.Legend != null)
            {
                // Legend visibility follows HighlightStyle, which was set to the same value as the
                // other two styles just above.
                Legend.Visibility = CurveStyles.HighlightStyle.Visibility;
            }
        }
        #region Interactive Bar Curves added point methods
        /// <summary>
        /// This method is used to Add point collection to Bar Curve.
        /// </summary>
        /// <param name="points"></param>
        public override void AddPoint(IList<Point> points)
        {
            if (points == null || points.Count == 0)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture,
                                                               "Input argument should not be null"));
            }
            List<Point> lstPointsToAdd = new List<Point>();
            lock (this)
            {
                // Offsets are applied before the duplicate check, so a point that matches an
                // existing one after offsetting is skipped silently.
                foreach (var newPoint in points.Select(point => new Point(point.X + XOffSet, point.Y + YOffSet)).Where(newPoint => !CurvePoints.Contains(newPoint)))
                {
                    CurvePoints.Add(newPoint);
                    if (!(dictPointsAndStyle.ContainsKey(newPoint)))
                    {
                        // Each new bar gets copies of the curve-level styles, so later curve style
                        // changes do not reach existing bars unless they are restyled in
                        // UpdateCurveVisualCollection.
                        dictPointsAndStyle.Add(newPoint, new BarElement { Point = newPoint, BarStyles = new BarStyles(CurveStyles), MarkerStyles = new PointStyles(MarkerStyles), LabelStyle = new LabelStyle(Label) });
                    }
                    lstPointsToAdd.Add(newPoint);
                }

            }
            // Once set, IsSegmentPresent stays true; adding points never clears it.
            IsSegmentPresent = (UpdateCurveMinMax(lstPointsToAdd) || IsSegmentPresent);
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }


        /// <summary>
        /// This method is used to Add point to curve.
        /// </summary>
        /// <param name="pt">Point to be added</param>
        public override void AddPoint(Point pt)
        {
            Point ptToAdd = new Point(pt.X + XOffSet, pt.Y + YOffSet);
            lock (this)
            {
                if (CurvePoints.Contains(ptToAdd))
                {
                    return;
                }
                if (!(dictPointsAndStyle.ContainsKey(ptToAdd)))
                {
                    dictPointsAndStyle.Add(ptToAdd, new BarElement { Point = ptToAdd, BarStyles = new BarStyles(CurveStyles), MarkerStyles = new PointStyles(MarkerStyles), LabelStyle = new LabelStyle(Label) });
                }
                CurvePoints.Add(ptToAdd);
            }
            IsSegmentPresent = (UpdateCurveMinMax(ptToAdd) || IsSegmentPresent);
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));


        }


        /// <summary>
        /// This method is to add points to curve with Individual styling
        /// </summary>
        /// <param name="barElements">List of Bar Element</param>
        public void AddPoints(List<BarElement> barElements)
        {
            if (barElements == null || barElements.Count == 0)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "Input list is null or empty, expected a collection of BarElements"));
            }
            if (!IsIndividualBarStylingEnabled)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "'EnableIndividualPointStyling' property must be set to 'true', in order to use this feature."));
            }

            List<Point> lstPointsToAdd = new List<Point>();
            lock (this)
            {
                foreach (BarElement element in barElements)
                {
                    Point ptToAdd = new Point(element.Point.X + XOffSet, element.Point.Y + YOffSet);
                    if (!(CurvePoints.Contains(ptToAdd)))
                    {
                        CurvePoints.Add(ptToAdd);

                        if ((dictPointsAndStyle.ContainsKey(ptToAdd)))
                        {
                            dictPointsAndStyle[ptToAdd] = element;
                        }
                        else
                        {
                            dictPointsAndStyle.Add(ptToAdd, element);
                        }
                        lstPointsToAdd.Add(ptToAdd);
                    }
                }
            }
            IsSegmentPresent = (UpdateCurveMinMax(lstPointsToAdd) || IsSegmentPresent);
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));

        }

        /// <summary>
        /// This method is to add an individual bar to curve.
        /// </summary>
        /// <param name="barElement">BarElement to be added</param>
        public void AddPoint(BarElement barElement)
        {
            if (barElement == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "Input variable is null, expected a fully instantiated BarElement"));
            }
            if (!IsIndividualBarStylingEnabled)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "'EnableIndividualPointStyling' property must be set to 'true', in order to use this feature."));
            }
            Point ptToAdd = new Point(barElement.Point.X + XOffSet, barElement.Point.Y + YOffSet);
            lock (this)
            {


                // Unlike AddPoints, an existing point is not skipped: its BarElement is replaced,
                // but no duplicate point is added.
                if (!(CurvePoints.Contains(ptToAdd)))
                {
                    CurvePoints.Add(ptToAdd);
                }
                if ((dictPointsAndStyle.ContainsKey(ptToAdd)))
                {
                    dictPointsAndStyle[ptToAdd] = barElement;
                }
                else
                {
                    dictPointsAndStyle.Add(ptToAdd, barElement);
                }
            }

            IsSegmentPresent = (UpdateCurveMinMax(ptToAdd) || IsSegmentPresent);
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));

        }

        #endregion

        #region Point Remove
        /// <summary>
        /// This method is used to remove a single point from curve.
        /// </summary>
        /// <param name="pt">Data point to be removed.</param>
        public override void RemovePoint(Point pt)
        {
            lock (this)
            {
                CurvePoints.Remove(pt);
                dictPointsAndStyle.Remove(pt);
            }
            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }


        /// <summary>
        /// This method is used to remove a single point from curve.
        /// </summary>
        /// <param name="index">Index of the data point to be removed.</param>
        public override void RemovePointAt(int index)
        {
            // Only the upper bound is checked here; a negative index is rejected by the list
            // indexer instead.
            if (index >= CurvePoints.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            Point newPoint = CurvePoints[index];
            lock (this)
            {
                CurvePoints.Remove(newPoint);
                dictPointsAndStyle.Remove(newPoint);
            }
            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        /// <summary>
        /// This method is used to remove points from curve.
        /// </summary>
        /// <param name="points">Collection of Points to be removed.</param>
        public override void RemovePoint(IList<Point> points)
        {
            if ((points == null) || (points.Count == 0))
            {
                return;
            }
            lock (this)
            {
                foreach (Point point in points)
                {
                    CurvePoints.Remove(point);
                    dictPointsAndStyle.Remove(point);
                }
            }
            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }
        #endregion

        #region Remove All Points
        /// <summary>
        ///Method is used to remove all points from curve 
        /// </summary>
        public override void RemoveAllPoints()
        {
            lock (this)
            {
                // Clear curve points
                CurvePoints.Clear();
                dictPointsAndStyle.Clear();
            }

            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }
        #endregion

        #region Multiple optimized passes
        /// <summary>
        /// This method executes measure pass for InteractiveBar Curves. This method parses all the data points,validates it
        /// and then calculates a collection of points within the descriptor region, which will be drawn as a bar.
        /// </summary>
        protected override void MeasurePassForCurve()
        {
            DpiConvertedSegments.Clear();
            // This records how many points were measured; UpdateNewlyAddedPoints later uses it to
            // draw only points added after this.
            LastMeasurePassCounter = CurvePoints.Count;
            // Nothing is measured for an empty, hidden, unset-range or out-of-view curve.
            // DpiConvertedSegments stays empty, so the arrange pass only clears the children.
            if (CurvePoints.Count == 0 || !CurveStyles.DefaultStyle.Visibility || this.CurveMinMax == new XYMinMaxValues() || !IsCurveInDrawingRegion())
            {
                return; ;
            }
            // The previous layer's points are collected only for stacked curves above level 0. The
            // constructor sets the level to int.MinValue, so a curve that is never assigned a
            // level draws as an unstacked bar.
            pointsForPrevCurveInStack.Clear();
            //if bars are stacked get all the previous layers points.
            if ((BarTypes.Stacked == BarType) && ((this as IBarCurveElement).StackLevel > 0))
            {
                lock (this)
                {
                    pointsForPrevCurveInStack.AddRange(this.Chart.Series.GetPreviousBarPoints((this as IBarCurveElement).StackLevel));
                   
                }
            }

            Label.Margin = GetMarginForLabel();
            IList<IList<Point>> lstSegmentsWithinDesc;
            lock (this)
            {
                lstSegmentsWithinDesc = GetLineSegments(CurvePoints);
            }

            pointsLibrary = new Dictionary<Point, Point>();
            foreach (var segmentPoints in lstSegmentsWithinDesc)
            {
                DpiConvertedSegments.Add(ConvertToReduceDpiPoints(segmentPoints).Keys.ToList());
            }

        }

        /// <summary>
        /// This Method executes arrange pass for InteractiveBar Curves. This method adds InteractiveBars to the 
        /// children's visual collection.
        /// </summary>
        protected override void ArrangePassForCurve()
        {
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }
            // Children are rebuilt from scratch on every arrange pass.
            Children.Clear();

            if (DpiConvertedSegments.Count == 0)
            {
                return;
            }

            if (CurveStyles.DefaultStyle.Visibility)
            {
                var linePoints = DpiConvertedSegments.Cast<List<Point>>().SelectMany(listPoints => listPoints, (listPoints, pt) => pt).ToList();
                if (!IsControllingBarWidthEnabled)
                {
                    UpdateBarWidth(linePoints);
                }
                    
                foreach (var element in UpdateCurveVisualCollection(linePoints).Where(element => !Children.Contains(element)))
                {
                    Children.Add(element);
                }
              
            }
            // Segments are consumed here. UpdateNewlyAddedPoints then picks up any points added
            // since the measure pass.
            DpiConvertedSegments.Clear();
            UpdateNewlyAddedPoints();
            SuspendUpdate = false;
        }

        /// <summary>
        /// This method Add bars to children visual collection.
        /// </summary>
        /// <param name="lstPointsToPlot">Collection of points, on which bar to be drawn.</param>
        private IEnumerable<BarElement> UpdateCurveVisualCollection(IEnumerable<Point> lstPointsToPlot)
        {
            List<BarElement> barElements = new List<BarElement>();
            foreach (var point in lstPointsToPlot)
            {
                // Two-step lookup: the DPI point is mapped back to its data point through
                // pointsLibrary, then to its BarElement. Both keys must exist, so a point removed
                // from dictPointsAndStyle after the measure pass makes this throw.
                var element = dictPointsAndStyle[pointsLibrary[point]];

                element.TargetPoint = point;
                if (IsIndividualBarStylingEnabled)
                {
                    element.ParentHighlightState = IsHighlightingEnabled;
                    element.ParentSelectionState = IsSelectionEnabled;
                }
                else
                {
                    // Without individual styling, each bar gets fresh copies of the curve-level
                    // styles on every pass, so style changes made directly on a bar are
                    // overwritten.
                    element.BarStyles = new BarStyles(CurveStyles);
                    element.MarkerStyles = new PointStyles(MarkerStyles);
                    element.LabelStyle = new LabelStyle(Label);
                    element.ParentHighlightState = IsHighlightingEnabled;
                    element.ParentSelectionState = IsSelectionEnabled;
                    element.IsSelectionEnabled = IsSelectionEnabled;
                    element.IsHighlightingEnabled = IsHighlightingEnabled;
                    element.AttachOptions = AttachOptions;
                }
                if (IsIndividualBarStylingEnabled && IsControllingBarWidthEnabled)
                {
                    element.TargetRect = GetRectFromPoint(point, element.BarWidth);
                }
                else
                {
                   element.TargetRect = GetRectFromPoint(point, BarWidth);
                }
                
                element.DataPointPositionOnBar = this.DataPointPositionOnBar;
                element.ArrangePass();
                // Any earlier subscription is removed first, so a bar redrawn several times keeps
                // a single handler.
                element.BarStatusChanged -= OnBarStatusChanged;
                element.BarStatusChanged += OnBarStatusChanged;
                barElements.Add(element);
            }
            return barElements;
        }
        /// <summary>
        /// This Method will get the label margin from the Bar Width.
        /// </summary>
        /// <returns>Margin is returned</returns>
        private Thickness GetMarginForLabel()
        {
            Thickness margin = new Thickness {Left = Label.Margin.Left};
            margin.Right = margin.Left;
            Thickness margin2Top = Label.Margin;
            margin.Top = margin2Top.Bottom/2;
            margin.Bottom = margin.Top;
            return margin;

        }
        /// <summary>
        /// This method is used to check should curve update is required on zoom operation or curve to be hidden due to less area of descriptor region.
        /// </summary>
        /// <returns>True if curve needs to be redrawn, False if curve to be hidden
        /// as segment present inside descriptor region.</returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            if (this.CurveMinMax == new XYMinMaxValues())
            {
                return false;
            }
            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName,
                                                                   GetMinMaxForCurve(true));
        }

        /// <summary>
        /// This method returns the dpi converted min-max value for curve.
        /// </summary>
        /// <param name="considerGeometrySize"></param>
        /// <returns>XY min-max value on which curve should be drawn.</returns>
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            AxisInformation axisInformationForX = GetXAxis();
            AxisInformation axisInformationForY = GetYAxis();
            if (!considerGeometrySize || !CurveStyles.DefaultStyle.Visibility || DrawingHandler.IsChartZoomed() || !axisInformationForX.AutoScale)
            {
                return CurveMinMax;
            }
            //Consider extra space for geometry size in X axis
            XYMinMaxValues minMaxValues = new XYMinMaxValues();
            if (minMaxValues == this.CurveMinMax)
            {
                return this.CurveMinMax;
            }



            PointMinMax xAxisMinMax = axisInformationForX.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = axisInformationForY.GetAxisMinMax(YAxisUnitName.CategoryName);
            minMaxValues.MinimumXValue = xAxisMinMax.MinimumValue;
            minMaxValues.MaximumXValue = xAxisMinMax.MaximumValue;
            minMaxValues.MinimumYValue = yAxisMinMax.MinimumValue;
            minMaxValues.MaximumYValue = yAxisMinMax.MaximumValue;
            // The extra geometry space is only worked out when the curve overlaps the current axis
            // range on both X and Y.
            bool condition = !(CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue || CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue);
            if (                         CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue ||
                                         CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue
                                          )
            {
                condition = false;
            }

            if (!condition)
            {
                return this.CurveMinMax;
            }
            double minDpiOnX = axisInformationForX.ConvertToDpiValue(xAxisMinMax.MinimumValue, XAxisUnitName.CategoryName);
            double maxDpiOnX = axisInformationForX.ConvertToDpiValue(xAxisMinMax.MaximumValue, XAxisUnitName.CategoryName);

            if (CurvePoints.Count > 1)
            {
                
                Point firstPoint = CurvePoints[0];
                Point secondPoint = CurvePoints[1];
                // The last two points are used the same way to measure the overrun past the X-axis
                // maximum. This assumes the points are ordered by X.
                Point lastPoint = CurvePoints[CurvePoints.Count - 2];
                Point firstToBeRemovedPoint = CurvePoints[CurvePoints.Count - 1];
                
                double firstPointDpiVal = axisInformationForX.ConvertToDpiValue(firstPoint.X, XAxisUnitName.CategoryName);
                double secondPointDpiVal =  axisInformationForX.ConvertToDpiValue(secondPoint.X, XAxisUnitName.CategoryName);
                // Half the gap to the neighbouring bar, capped at half the maximum bar width,
                // gives how far the first bar sticks out left of its centre.
                double distOnFirstPoint = Math.Min((secondPointDpiVal - firstPointDpiVal) / 2,MaxBarWidth/2);

                // Only the part that overruns the X-axis minimum is kept; a bar fully inside the
                // axis needs no extra space and gets 0.
                distOnFirstPoint = firstPointDpiVal - distOnFirstPoint > minDpiOnX ? 0 : Math.Abs(distOnFirstPoint - (firstPointDpiVal - minDpiOnX));

                firstPointDpiVal = axisInformationForX.ConvertToDpiValue(lastPoint.X, XAxisUnitName.CategoryName);
                secondPointDpiVal = axisInformationForX.ConvertToDpiValue(firstToBeRemovedPoint.X, XAxisUnitName.CategoryName);
                double distOnLastPoint = Math.Min((secondPointDpiVal - firstPointDpiVal) / 2, MaxBarWidth / 2);

                distOnLastPoint = secondPointDpiVal + distOnLastPoint > maxDpiOnX
                                     ? Math.Abs(distOnLastPoint - (maxDpiOnX - secondPointDpiVal))
                                     : 0;
 
              PointMinMax tempMinMax= axisInformationForX.GetUpdatedAxisMinMaxForExtraGeometrySize(distOnFirstPoint, distOnLastPoint,
                                                                                        XAxisUnitName.CategoryName);
                minMaxValues.MinimumXValue = Math.Min(tempMinMax.MinimumValue, minMaxValues.MinimumXValue);
                minMaxValues.MaximumXValue = Math.Max(tempMinMax.MaximumValue, minMaxValues.MaximumXValue);
                if (!IsControllingBarWidthEnabled)
                {
                    // This also updates barWidth as a side effect, using the DPI gap between the
                    // last two points.
                    barWidth = secondPointDpiVal - firstPointDpiVal;
                }
            }
            // CurveMinMax is returned unchanged; the widened minMaxValues computed above are not
            // returned.
            return this.CurveMinMax;
        }

        /// <summary>
        /// This method checks if the curve should be drawn. Curve will be drawn if
        /// X segment present inside descriptor region.
        /// </summary>
        /// <returns>True if curve should be drawn , else false.</returns>
        protected override bool IsCurveInDrawingRegion()
        {
            AxisInformation axisInformationForX = GetXAxis();
            AxisInformation axisInformationForY = GetYAxis();
            bool retVal = true;
            PointMinMax xAxisMinMax = axisInformationForX.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = axisInformationForY.GetAxisMinMax(YAxisUnitName.CategoryName);
            // With a fixed height, bars are drawn from the axis minimum whatever their Y, so the
            // Y-range test is skipped.
            if (!enableCurveFixedHeight)
            {
                // If Curve is complete above or below descriptor , hide the   curve
                if (CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue ||
                    CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue)
                {
                    retVal = false;
                }
            }

           // If curve's max X is less than minX of axis or curve's min x is greather than max X of axis , hide the curve
            double minXValue = CurveMinMax.MinimumXValue;
            double maxXValue = CurveMinMax.MaximumXValue;
            if (dictPointsAndStyle != null && dictPointsAndStyle.Count > 0)
            {
                // The X-range test is widened by the BarWidth of the first and last stored bars,
                // so a bar whose centre is just outside the axis can still be drawn. This relies
                // on the dictionary's enumeration order matching insertion order.
                minXValue -= dictPointsAndStyle[dictPointsAndStyle.Keys.First()].BarWidth;
                maxXValue += dictPointsAndStyle[dictPointsAndStyle.Keys.Last()].BarWidth;
            }
            if (maxXValue < xAxisMinMax.MinimumValue ||
                minXValue > xAxisMinMax.MaximumValue)
            {
                retVal = false;
            }
            if (!retVal)
            {
                // Clears SuspendUpdate when the curve will not be drawn; otherwise
                // ArrangePassForCurve, which normally clears it, is never reached.
                SuspendUpdate = false;
            }
            return retVal;
        }


        #endregion
        /// <summary>
        /// This method is executed when curve is added to chart. It attaches all the event handlers.
        /// </summary>
        protected override void OnCurveAttached()
        {
            // Once the curve is attached, the width limit follows the front canvas width, so a bar
            // can never be wider than the canvas.
            maxBarWidth = DrawingHandler.FrontCanvasReferenceWidth;
            this.MarkerStyles.PropertyChanged += this.BarCurveVisualPropertyChanged;
            this.Label.PropertyChanged += this.BarCurveVisualPropertyChanged;
            this.PointCollectionChanged += this.CurvePointsCollectionChanged;
            // The zoom state at attach time is recorded, so a curve added while zoomed is known to
            // have joined in that state.
            if (this.Chart != null && this.Chart.IsChartZoomed)
            {
                IsAddedInZoomState = true;

            }
            else
            {
                IsAddedInZoomState = false;
            }
        }

        /// <summary>
        /// This method is executed when curve is removed from chart. It detaches all the event handlers.
        /// </summary>
        protected override void OnCurveDetaching()
        {
            this.PointCollectionChanged -= this.CurvePointsCollectionChanged;
            this.MarkerStyles.PropertyChanged -= this.BarCurveVisualPropertyChanged;
            this.Label.PropertyChanged -= this.BarCurveVisualPropertyChanged;
        }

        /// <summary>
        /// This method is used to get all the bar .
        /// </summary>
        /// <returns>returns the Bar elements are returned</returns>
        public List<BarElement> GetAllBarElements()
        {
            if (dictPointsAndStyle != null)
            {
                return dictPointsAndStyle.Values.ToList();
            }
            return new List<BarElement>();
        }

        /// <summary>
        /// This Method will get the bar element by passing its points
        /// </summary>
        /// <param name="dataPoint">These are values which are attached to the bar</param>
        /// <returns>returns a BarElement</returns>
        public BarElement GetBarElement(Point dataPoint)
        {
            if (dictPointsAndStyle != null && dictPointsAndStyle.ContainsKey(dataPoint))
            {
                return dictPointsAndStyle[dataPoint];
            }
            // An unknown point returns a new detached BarElement rather than null.
            return new BarElement();
        }

        /// <summary>
        /// This method will highlight all the bars in the given bar curve , it will check if independent highlight is enabled
        /// </summary>
        public void HighlightAllBars()
        {
            foreach (var barElement in dictPointsAndStyle.Values)
            {
                if (IsIndividualBarStylingEnabled)
                {
                    if (barElement.IsHighlightingEnabled)
                    {
                        barElement.IsHighlighted = true;
                    }
                }
                else
                {
                    barElement.IsHighlighted = true;
                }
            }
        }
        /// <summary>
        /// This method will remove the highlight style from all bars , it will check if independent highlight is enabled
        /// </summary>
        public void UnHighlightAllBars()
        {
            foreach (var barElement in dictPointsAndStyle.Values)
            {
                if (IsIndividualBarStylingEnabled)
                {
                    if (barElement.IsHighlightingEnabled)
                    {
                        barElement.IsHighlighted = false;

                    }
                }
                else
                {
                    barElement.IsHighlighted = false;
                }
            }
        }
        /// <summary>
        /// This method will select all the bars in the given bar curve , it will check if independent highlight is enabled
        /// </summary>
        public void SelectAllBars()
        {
            foreach (var barElement in dictPointsAndStyle.Values)
            {
                if (IsIndividualBarStylingEnabled)
                {
                    if (barElement.IsSelectionEnabled)
                    {
                        barElement.IsSelected = true;
                    }
                }
                else
                {
                    barElement.IsSelected = true;
                }
            }
        }
        /// <summary>
        /// This method will remove the selection from all bars , it will check if independent highlight is enabled
        /// </summary>
        public void UnSelectAllBars()
        {
            foreach (var barElement in dictPointsAndStyle.Values)
            {
                if (IsIndividualBarStylingEnabled)
                {
                    if (barElement.IsSelectionEnabled)
                    {
                        barElement.IsSelected = false;
                    }
                }
                else
                {
                    barElement.IsSelected = false;
                }
            }
            SelectedBars.Clear();

        }

        /// <summary>
        /// this method will bring back all the hidden bars to the chart
        /// </summary>
        public bool ShowAllHiddenBars()
        {
            // Grouped curves hide and show their own bars. Other bar types delegate to the chart
            // series so that every stack layer changes together.
            if (BarType == BarTypes.Normal)
            {
                return ShowAllHiddenBarLocally();
            }
           return this.Chart.Series.ShowAllHiddenBars();
        }

        internal  bool ShowAllHiddenBarLocally()
        {
            if (HiddenBars.Count < 1)
            {
                return false;
            }
            return ShowBars(new List<BarElement>(HiddenBars));
        }

        /// <summary>
        /// This method will delete all selected bars
        /// </summary>
        public void DeleteSelectedBars()
        {
                PerformOperationOnDeletion();
        }

        /// <summary>
        /// This method will hide all the selected bars , it will check the type of the bar and accordingly perform its operation
        /// </summary>
        /// <returns>returns true if it is performed</returns>
        public bool HideAllSelectedBar()
        {
            if (BarType == BarTypes.Normal)
            {
                return HideAllLocallySelectedBar();
            }
            return this.Chart.Series.HideAllSelectedBars();
        }

        /// <summary>
        /// This method will hide all the selected bars in the BarCurve
        /// </summary>
        /// <returns>returns true if it is performed</returns>
        internal bool HideAllLocallySelectedBar()
        {
            if (SelectedBars.Count < 1)
            {
                return false;
            }
            return HideBars(new List<BarElement>(SelectedBars));
        }

        /// <summary>
        /// This method will hide only one bar element 
        /// </summary>
        /// <param name="barElement">the bar which needs to be hidden</param>
        /// <returns>return true if it is performed</returns>
        public bool HideBar(BarElement barElement)
        {
            return HideBars(new List<BarElement> { barElement });
        }

        /// <summary>
        /// this method will unHide the bar element
        /// </summary>
        /// <param name="barElement">the bar which needs to be visible</param>
        /// <returns>return true if it is performed</returns>
        public bool ShowBar(BarElement barElement)
        {
            return ShowBars(new List<BarElement> { barElement });
        }

        /// <summary>
        /// this method will hide the Bar Elements in the list 
        /// </summary>
        /// <param name="barElementsCollection">list of bar elements to hide</param>
        /// <returns>return true if operation is performed</returns>
        public bool HideBars(List<BarElement> barElementsCollection)
        {
            if (barElementsCollection == null)
            {
                throw new ArgumentNullException("barElementsCollection");
            }
            if (barElementsCollection.Count < 1)
            {
                return false;
            }
            bool retVal = false;
            List<BarElement> hiddenElements = new List<BarElement>();
            hiddenElements.AddRange(HiddenBars);
            // Bars already hidden are skipped. The return value reflects only the last bar
            // processed, so it is false when every bar was already hidden.
            foreach (var barElement in barElementsCollection.Where(barElement => !(hiddenElements.Contains(barElement))))
            {
                retVal = HideUnhideBar(barElement, false);
            }
            // Setting AllowRedraw to true redraws only if HideUnhideBar had cleared it, giving one
            // redraw for the whole batch.
            AllowRedraw = true;
            return retVal;
        }

        /// <summary>
        /// this method will un hide the bar elements in the list given
        /// </summary>
        /// <param name="barElementCollection">List of bar elements </param>
        /// <returns>returns true if operations is performed</returns>
        public bool ShowBars(List<BarElement> barElementCollection)
        {
            if (barElementCollection == null)
            {
                throw new ArgumentNullException("barElementCollection");
            }
            if (barElementCollection.Count < 1)
            {
                return false;
            }
            bool retVal = false;
            List<BarElement> hiddenElements = new List<BarElement>();
            hiddenElements.AddRange(HiddenBars);
            foreach (var barElement in barElementCollection.Where(hiddenElements.Contains))
            {
                retVal = HideUnhideBar(barElement, true);
            }
            AllowRedraw = true;
            return retVal;
        }

        /// <summary>
        /// A property to define the type of bar curve which can be grouped or stacked
        /// </summary>
        public BarTypes BarType { get; set; }

        /// <summary>
        /// A number variable to maintain the Stack Level of the curve
        /// </summary>
        int IBarCurveElement.StackLevel
        {
            get;
            set;
        }

        /// <summary>
        /// This method updates only the newly added points in the PointsCollection.
        /// NOTE : This method is added to avoid redrawing of the whole curve for a newly points , It will add only
        /// newly added points to the curve.
        /// </summary>
        /// <returns>True signifies dpi range gets reset , false signifies no change in dpi</returns>
        private bool UpdateNewlyAddedPoints()
        {
            // When the new points push the axes out of range, this returns true and the caller
            // redraws the whole chart instead of appending bars.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)))
            {
                return true;
            }
            IList<Point> pointsToBeUpdated = new List<Point>();
            IList<IList<Point>> dpiConvertedSegments;
            // A counter at 0 means nothing has been measured yet, so every point is drawn. A
            // counter equal to or above the point count adds nothing.
            if (LastMeasurePassCounter > 0 && LastMeasurePassCounter < CurvePoints.Count)
            {
                // Restarts one point before the last measured count, so the last previously drawn
                // point is converted again along with the new ones. For example, with 5 measured
                // points and 8 current points, indices 4 to 7 are processed.
                for(int i = LastMeasurePassCounter-1;i < CurvePoints.Count; i++)
                {
                    pointsToBeUpdated.Add(CurvePoints[i]);
                }
            }
            else if(LastMeasurePassCounter == 0)
            {
                foreach(Point p in CurvePoints)
                {
                    pointsToBeUpdated.Add(p);
                }
            }
            if(pointsToBeUpdated.Count>0)
            {
                IList<IList<Point>> segmentOfLineBetweenDesc = GetLineSegments(pointsToBeUpdated);
                LastMeasurePassCounter = CurvePoints.Count;
                dpiConvertedSegments = segmentOfLineBetweenDesc.Select(segmentPoints => ConvertToReduceDpiPoints(segmentPoints).Keys.ToList()).Cast<IList<Point>>().ToList();

                if (CurveStyles.DefaultStyle.Visibility)
                {
                    var linePoints = dpiConvertedSegments.Cast<List<Point>>().SelectMany(listPoints => listPoints, (listPoints, pt) => pt).ToList();
                    foreach (var element in UpdateCurveVisualCollection(linePoints).Where(element => !Children.Contains(element)))
                    {
                        Children.Add(element);
                    }
                }
                
                // Falls back to a full redraw when one is already pending, or once the visual tree
                // holds 1000 or more children, so incremental appends do not keep growing it.
                if (RedrawPending || VisualChildrenCount >= 1000)
                {
                    Redraw();
                }  
            }
            return false;
        }

        /// <summary>
        /// this method will update the bar width according to the points provided
        /// </summary>
        /// <param name="points">points available in the list</param>
        private void UpdateBarWidth(IList<Point> points)
        {
            if (points.Count == 0)
            {
                return;
            }
            if (points.Count > 1)
            {
                // Without manual width control, the width is the DPI distance between the first
                // two plotted points, e.g. X at 100 and 140 gives 40. Points out of X order give a
                // negative width, which throws.
                barWidth = points[1].X - points[0].X;
                if (BarWidth < 0)
                {
                    LoggerProvider.Logger.Error("Bar Width should not be negative");
                    throw new ArgumentException("Bar Width should not be negative");
                }
            }
            else
            {
                AxisInformation axisInformationForX = DrawingHandler.ChartAxesController.GetXAxisInformation(
                    XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);
                // A single point has no neighbour to measure against, so the bar takes
                // singleBarPercentageWidth percent (25 by default) of the available X space, e.g.
                // 400 gives 100.
                barWidth = axisInformationForX.GetAvailabelSpace(XAxisUnitName.CategoryName) *
                           singleBarPercentageWidth / 100;
            }
            //Else condition to handle  single data point condition , assign singleBarPercentageWidth percentage value of available x space.
        }

        /// <summary>
        /// Method to get the Rectangle using the mentioned point and width
        /// </summary>
        /// <param name="targetPoint">target point where the bar needs to goes</param>
        /// <param name="expectedWidth">width of the bar</param>
        /// <returns>Rect geometry is returned</returns>
        private Rect GetRectFromPoint(Point targetPoint, double expectedWidth)
        {
            AxisInformation axisInformationForY = DrawingHandler.ChartAxesController.GetYAxisInformation(
                YAxisUnitName.UnitName, YAxisUnitName.PlacementPosition);
            AxisInformation axisInformationForX = DrawingHandler.ChartAxesController.GetXAxisInformation(
                XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);

            PointMinMax yAxisMinMax = axisInformationForY.GetAxisMinMax(YAxisUnitName.CategoryName);
            Point startPoint = new Point();
            Point endPoint = new Point();
            // pointsLibrary maps each DPI-converted point back to the data point it came from; it
            // is the table filled by ConvertToReduceDpiPoints calls, so targetPoint must
            // be a key produced by those calls or the lookup throws KeyNotFoundException.
            Point actualPoint = pointsLibrary[targetPoint];
            List<Point> lstPointOnPrevCurve =
                pointsForPrevCurveInStack.Where(point => point.X == actualPoint.X).ToList();

            double actualWidth = axisInformationForX.ConvertToDpiValue(actualPoint.X + expectedWidth);
            // With manual width control, the width is the DPI distance from the target point to
            // the data X shifted by expectedWidth. Otherwise the width computed in UpdateBarWidth
            // or GetMinMaxForCurve is used.
            double distOnX = IsControllingBarWidthEnabled ? Math.Abs(targetPoint.X - actualWidth) : barWidth;
            if (dataPointPosition == DataPointPositionOnBar.Center)
            {
                if (enableCurveFixedHeight)
                {
                    // With a fixed height, the top edge sits CurveHeight percent of the front
                    // canvas height above the Y-axis minimum, e.g. a canvas 400 high at 50% puts
                    // the top 200 DPI units above the axis minimum.
                    var requiredHeight = axisInformationForY.ConvertToDpiValue(yAxisMinMax.MinimumValue,
                        YAxisUnitName.CategoryName) - this.Chart.ChartFrontCanvas.ActualHeight * CurveHeight / 100;
                    // The Center case spans width/2 on each side of the point; Left starts at the
                    // point and Right ends at it.
                    startPoint = new Point(targetPoint.X - distOnX / 2,
                        requiredHeight);
                }
                else
                {
                    startPoint = new Point(targetPoint.X - distOnX / 2, targetPoint.Y);
                }
                
                // A stacked bar whose X matches a bar in a lower stack level starts at that bar's
                // Y instead of at the axis minimum. Only the first match is used.
                if (BarType == BarTypes.Normal || lstPointOnPrevCurve.Count < 1)
                {
                    endPoint = new Point(targetPoint.X + distOnX / 2,
                        axisInformationForY.ConvertToDpiValue(yAxisMinMax.MinimumValue,
                            YAxisUnitName.CategoryName));
                }
                else
                {
                    endPoint = new Point(targetPoint.X + distOnX / 2,
                        axisInformationForY.ConvertToDpiValue(lstPointOnPrevCurve[0].Y, YAxisUnitName.CategoryName));
                }


            }
            if (dataPointPosition == DataPointPositionOnBar.Left)
            {
                if (enableCurveFixedHeight)
                {
                    var requiredHeight = axisInformationForY.ConvertToDpiValue(yAxisMinMax.MinimumValue,
                       YAxisUnitName.CategoryName) - this.Chart.ChartFrontCanvas.ActualHeight * CurveHeight / 100;
                    startPoint = new Point(targetPoint.X, requiredHeight);
                }
                else
                {
                    startPoint = targetPoint;
                }
               
                if (BarType == BarTypes.Normal || lstPointOnPrevCurve.Count < 1)
                {
                    endPoint = new Point(targetPoint.X + distOnX,
                        axisInformationForY.ConvertToDpiValue(yAxisMinMax.MinimumValue,
                            YAxisUnitName.CategoryName));
                }
                else
                {
                    endPoint = new Point(targetPoint.X + distOnX,
                                          axisInformationForY.ConvertToDpiValue(lstPointOnPrevCurve[0].Y, YAxisUnitName.CategoryName));
                }
                


            }
            if (dataPointPosition == DataPointPositionOnBar.Right)
            {
                if (enableCurveFixedHeight)
                {
                    var requiredHeight = axisInformationForY.ConvertToDpiValue(yAxisMinMax.MinimumValue,
                        YAxisUnitName.CategoryName) - this.Chart.ChartFrontCanvas.ActualHeight * CurveHeight / 100;
                    startPoint = new Point(targetPoint.X - distOnX,
                        requiredHeight);
                }
                else
                {
                    startPoint = new Point(targetPoint.X - distOnX, targetPoint.Y);
                }
                
                if (BarType == BarTypes.Normal || lstPointOnPrevCurve.Count < 1)
                {
                    endPoint = new Point(targetPoint.X, axisInformationForY.ConvertToDpiValue(yAxisMinMax.MinimumValue,
                        YAxisUnitName.CategoryName));
                }
                else
                {
                    endPoint = new Point(targetPoint.X,
                        axisInformationForY.ConvertToDpiValue(lstPointOnPrevCurve[0].Y, YAxisUnitName.CategoryName));
                }


            }
            return new Rect(startPoint, endPoint);
        }

        /// <summary>
        /// This method is executed when visual properties of bar curve are changed. 
        /// it is used to trigger curve redraw and update in legend style and appearance.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarCurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (this.ChartControl == null) return;
          
            Redraw();
            UpdateLegendDrawing();
        }


        /// <summary>
        /// This method will invokes the line segments between the descriptor region.
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            if (pts == null || pts.Count < 1)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "Input argument should not be null"));
            }
            return DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
        }
        /// <summary>
        /// This method is invoked just after getting the points within the descriptor region, to get the points converted to Dpi.
        /// </summary>
        /// <param name="segmentPoints">Line Segment Points within descriptor region</param>
        /// <returns>Returns the points in a dictionary.</returns>
        private Dictionary<Point, Point> ConvertToReduceDpiPoints(IList<Point> segmentPoints)
        {
            Dictionary<Point, Point> temp = DrawingHandler.ChartAxesController.ConvertToReducedDPIPointsDict(
                segmentPoints, CurveMinMax, XAxisUnitName, YAxisUnitName, IsPointReductionEnabled);
            // Each call merges its mapping into pointsLibrary, so when several segments are
            // converted in a row, every segment's mapping survives for later lookups in
            // UpdateCurveVisualCollection and GetRectFromPoint.
            if (pointsLibrary == null)
            {
                pointsLibrary = new Dictionary<Point, Point>();
            }
            foreach (var pair in temp)
            {
                pointsLibrary[pair.Key] = pair.Value;
            }
            return temp;
        }

        private bool HideUnhideBar(BarElement barElement, bool isVisible)
        {
            // The backing field is written directly so that no redraw runs for each bar; the
            // caller sets AllowRedraw afterwards.
            allowRedraw = false;
            barElement.IsBarVisible = isVisible;
            if (barElement.IsSelected)
            {
                barElement.IsSelected = false;
            }
            // Hidden bars cannot be highlighted or selected, and shown bars regain both.
            barElement.IsHighlightingEnabled = isVisible;
            barElement.IsSelectionEnabled = isVisible;
            // A bar not yet in HiddenBars is always added here, even when isVisible is true. It is
            // removed only when it is already in the list and is being shown.
            if (!HiddenBars.Contains(barElement))
            {
                HiddenBars.Add(barElement);
                if (SelectedBars.Contains(barElement))
                {
                    SelectedBars.Remove(barElement);
                }
            }
            else  if (isVisible)
            {
                if (HiddenBars.Contains(barElement))
                {
                    HiddenBars.Remove(barElement);
                }
            }

            return true;
        }

        private void RedrawCurve()
        {
            
            if(ChartControl == null || !AllowRedraw)
            {
                return;
            }
            Redraw();
            UpdateLegendDrawing();
            
        }

        
        /// <summary>
        /// This method is used to redraw curve.
        /// </summary>
        public override void RedrawCurves()
        {
            if (this.ChartControl == null) { return; }

            // The cached style is refreshed to match the selection state before redrawing, and
            // each bar then redraws itself.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            base.RedrawCurves();
            foreach (var element in GetAllBarElements())
            {
                element.Redraw();
            }
            UpdateLegendDrawing();
        }
    }
}
