using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// LegendItem for user custom curves. Users can give a custom geometry for the legend.
    /// </summary>
    internal class CustomLegendItem : ILegendItem, INotifyPropertyChanged, IDisposable, IChartElement
    {
        #region Fields

        /// <summary>
        /// Parent curve for which this legend is added.
        /// </summary>
        private ICurveBase mCurveBase;

        /// <summary>
        /// Legend's name.
        /// </summary>
        private string mLegendName = string.Empty;

        /// <summary>
        /// Sample geometry supplied by user, to show in legend.
        /// </summary>
        private Geometry mDrawingGeometry;

        /// <summary>
        /// Defines the highlight state of the legend item.
        /// </summary>
        private bool mIsHighlighted;

        /// <summary>
        /// Defines the selection state of the legend item.
        /// </summary>
        private bool mIsSelected;

        /// <summary>
        /// Legend item.
        /// </summary>
        private LegendItemView mLegendItemView;

        /// <summary>
        /// Flag to track the visibility of legend.
        /// </summary>
        private bool mVisibility;

        /// <summary>
        /// The flag for disposing.
        /// </summary>
        protected bool Disposed;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// This legend will get curvebase as curve parameter and will be added in chart control legend panel.
        /// </summary>
        /// <param name="curveBase">Curve for which the legend is to be created.</param>
        public CustomLegendItem(CurveBase curveBase)
        {
            // The constructor reads CurveName right away, so a null curve throws here.
            mCurveBase = curveBase;
            mVisibility = true;
            mLegendName = mCurveBase.CurveName;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Null is ignored, so once a geometry is set it cannot be cleared through this property.
        /// </summary>
        internal Geometry DrawingGeometry
        {
            get { return mDrawingGeometry; }
            set
            {
                if (value != null)
                {
                    mDrawingGeometry = value;
                }
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// This method updates the legend based on the selection.
        /// </summary>
        private void UpdateLegendDrawing()
        {
            // Clears and redraws with the stored geometry; when it is null, DrawLegendGeometry
            // falls back to the curve's own legend graphics.
            mLegendItemView.LegendGraphics.ClearAllDrawingVisual();
            DrawLegendGeometry(mDrawingGeometry);
        }

        /// <summary>
        /// Shows or collapses the legend graphics according to the visibility flag.
        /// </summary>
        private void ChangeLegendVisibility()
        {
            // Graphics is only set once UpdateLegend has made the view, so a visibility change
            // before that is kept in mVisibility but not shown yet.
            if (mLegendItemView != null && mCurveBase != null && Graphics != null)
            {
                Graphics.Visibility = mVisibility ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Updates the legend with the legend graphics of the given curve.
        /// </summary>
        /// <param name="curveParam">Curve which provides the legend graphics.</param>
        /// <param name="legendName">Text shown in the legend.</param>
        public void UpdateLegend(CurveBase curveParam, string legendName)
        {
            LoggerProvider.Logger.Debug("LegendItem UpdateLegend call -  Enter");
            // The view is made on the first call and reused afterwards; later calls only replace
            // its text and drawing.
            if (mLegendItemView == null)
            {
                mLegendItemView = new LegendItemView(this);
                Graphics = mLegendItemView;
            }
            mLegendItemView.LegendText = legendName;
            mLegendItemView.LegendGraphics.ClearAllDrawingVisual();
            // This overload does not change mDrawingGeometry, so a later UpdateLegend() still
            // draws the stored custom geometry and not this curve's graphics.
            mLegendItemView.LegendGraphics.AddDrawingVisual(curveParam.GetLegendGraphics());
            LoggerProvider.Logger.Debug("LegendItem UpdateLegend call -  Exit");
        }

        /// <summary>
        /// Updates the legend with a custom geometry.
        /// </summary>
        /// <param name="customGeometry">Geometry shown in the legend.</param>
        /// <param name="legendName">Text shown in the legend.</param>
        /// <param name="legendTextWidth">Width of the legend text; used only when positive.</param>
        /// <param name="color">Fill of the geometry; the parent curve's color when null.</param>
        public void UpdateLegend(Geometry customGeometry, string legendName, double legendTextWidth = double.NaN, Brush color = null)
        {
            LoggerProvider.Logger.Debug("LegendItem UpdateLegend call -  Enter");
            if (mLegendItemView == null)
            {
                mLegendItemView = new LegendItemView(this);
                Graphics = mLegendItemView;
            }
            // Stored on every call, so a parameterless UpdateLegend() redraws the latest geometry.
            mDrawingGeometry = customGeometry;
            mLegendItemView.LegendText = legendName;
            // Zero, negative and NaN widths keep the current width; NaN > 0 is false, so the
            // default argument changes nothing.
            mLegendItemView.LegendTextWidth = legendTextWidth > 0 ? legendTextWidth : mLegendItemView.LegendTextWidth;
            mLegendItemView.LegendGraphics.ClearAllDrawingVisual();
            // With a null geometry this falls back to the curve's legend graphics and ignores
            // color.
            DrawLegendGeometry(customGeometry, color);
            LoggerProvider.Logger.Debug("LegendItem UpdateLegend call -  Exit");
        }

        /// <summary>
        /// If the custom geometry is given, that will be displayed as legend in the legend panel
        /// If not, the curveBase will provide the geometry.
        /// </summary>
        /// <param name="customGeometry"></param>
        private void DrawLegendGeometry(Geometry customGeometry, Brush color = null)
        {
            // After detaching, mCurveBase is null and nothing is drawn, so the legend is left
            // empty.
            if (mCurveBase != null)
            {
                if (customGeometry != null)
                {
                    var drawingVisual = new DrawingVisual();
                    DrawingContext drawingContext = drawingVisual.RenderOpen();
                    // The geometry is filled and has no outline, because the pen argument is null.
                    drawingContext.DrawGeometry(color == null ? GetParentCurveVisualColor(mCurveBase as CurveBase) : color, null,
                        customGeometry);
                    drawingContext.Close();
                    mLegendItemView.LegendGraphics.AddDrawingVisual(drawingVisual);
                }
                else
                {
                    var curveBase = mCurveBase as CurveBase;
                    if (curveBase != null)
                        mLegendItemView.LegendGraphics.AddDrawingVisual(curveBase.GetLegendGraphics());
                }
            }
        }

        /// <summary>
        /// Takes the pen brush of the curve's current style for the known curve types; other types
        /// and null give Transparent.
        /// </summary>
        private Brush GetParentCurveVisualColor(CurveBase parentCurve)
        {
            var lineColor = Brushes.Transparent as Brush;
            if (parentCurve != null)
            {
                if (parentCurve is XYCurve)
                {
                    lineColor = (parentCurve as XYCurve).CurrentCurveStyle.Pen.Brush;
                }
                else if (parentCurve is PointCurve)
                {
                    lineColor = (parentCurve as PointCurve).CurrentCurveStyle.Pen.Brush;
                }
                else if (parentCurve is CalculatedCurve)
                {
                    lineColor = (parentCurve as CalculatedCurve).CurrentCurveStyle.Pen.Brush;
                }
                else if (parentCurve is DiscreteCurve)
                {
                    lineColor = (parentCurve as DiscreteCurve).CurrentCurveStyle.Pen.Brush;
                }
                else if (parentCurve is BarCurve)
                {
                    lineColor = (parentCurve as BarCurve).CurrentCurveStyle.Pen.Brush;
                }
                else if (parentCurve is AreaCurve)
                {
                    lineColor = (parentCurve as AreaCurve).CurrentCurveStyle.Pen.Brush;
                }
            }
            return lineColor;
        }

        #endregion Methods

        #region Interface Members

        /// <summary>
        /// Event raised before legend item is going to notify selected.
        /// </summary>
        public event EventHandler<LegendItemMouseEventArgs> LegendItemSelecting;

        /// <summary>
        /// Event raised after legend item is going to notified about selected.
        /// </summary>
        public event EventHandler<LegendItemMouseEventArgs> LegendItemSelected;

        /// <summary>
        /// Event raised before legend item is going to be notified as highlighting.
        /// </summary>
        public event EventHandler<LegendItemMouseEventArgs> LegendItemHighlighting;

        /// <summary>
        /// Event raised after legend item is notified about highlighting.
        /// </summary>
        public event EventHandler<LegendItemMouseEventArgs> LegendItemHighlighted;
        
        /// <summary>
        /// This method is for selecting
        /// </summary>
        public void OnLegendItemSelecting(LegendItemMouseEventArgs e)
        {
            // A subscriber can set Handled to stop the curve from being updated and to stop
            // LegendItemSelected from firing.
            if (LegendItemSelecting != null)
            {
                LegendItemSelecting(this, e);
            }

            if (e.Handled)
            {
                return;
            }

            if (mCurveBase != null)
            {
                // The new value is passed on only when the curve allows selection; mIsSelected is
                // already set either way.
                if (mCurveBase.IsSelectionEnabled == true)
                    mCurveBase.IsSelected = mIsSelected;
            }

            // A new args object is passed, so Handled from the selecting handlers does not carry
            // over.
            OnLegendItemSelected(new LegendItemMouseEventArgs());
        }

        /// <summary>
        /// This method is for selecting
        /// </summary>
        public void OnLegendItemSelected(LegendItemMouseEventArgs e)
        {
            if (LegendItemSelected != null)
            {
                LegendItemSelected(this, e);
            }
        }

        /// <summary>
        /// This method is for highlighting
        /// </summary>
        public void OnLegendItemHighlighting(LegendItemMouseEventArgs e)
        {
            // A subscriber can set Handled to stop the curve from being updated and to stop
            // LegendItemHighlighted from firing.
            if (LegendItemHighlighting != null)
            {
                LegendItemHighlighting(this, e);
            }

            if (e.Handled)
            {
                return;
            }

            if (mCurveBase != null)
            {
                // The property name IsHiglighted is used as it stands on the curve interface.
                if (mCurveBase.IsHighlightingEnabled == true)
                    mCurveBase.IsHiglighted = mIsHighlighted;
            }

            OnLegendItemHighlighted(new LegendItemMouseEventArgs());
        }

        /// <summary>
        /// This method is for highlighting
        /// </summary>
        public void OnLegendItemHighlighted(LegendItemMouseEventArgs e)
        {
            if (LegendItemHighlighted != null)
            {
                LegendItemHighlighted(this, e);
            }
        }

        /// <summary>
        /// Gets the Legend Item Type
        /// </summary>
        public LegendType Type
        {
            get { return LegendType.Custom; }
        }

        /// <summary>
        /// Gets the legend name
        /// Sets the legend name
        /// </summary>
        public string Name
        {
            get { return mLegendName; }
            set { mLegendName = value; }
        }

        /// <summary>
        /// Gets the Legend Graphics.
        /// </summary>
        public FrameworkElement Graphics
        {
            get { return mLegendItemView; }
            private set
            {
                if (value != null)
                {
                    mLegendItemView = value as LegendItemView;
                }
            }
        }

        /// <summary>
        /// Returns the parent curve associated with the legend
        /// </summary>
        public ICurveBase ParentCurve
        {
            get { return mCurveBase; }
        }

        /// <summary>
        /// Gets and sets the property to set the visibility of the LegendItem
        /// </summary>
        public bool Visibility
        {
            get { return mVisibility; }
            set
            {
                if (mVisibility != value)
                {
                    mVisibility = value;
                    ChangeLegendVisibility();
                    OnPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// Updates the Legend. This method is called when new curve is added to legend panel or when Redraw chart is called.
        /// </summary>
        public void UpdateLegend()
        {
            // Does nothing until one of the UpdateLegend overloads has made the view.
            if (mLegendItemView != null)
            {
                UpdateLegendDrawing();
            }
        }

        /// <summary>
        /// Gets and Sets the selection state of the Legend. 
        /// On setting it also notifies the corresponding Curve/Curves.
        /// </summary>
        public bool IsSelected
        {
            get { return mIsSelected; }
            set
            {
                // The curve's state is compared as well, so the notification is sent again when
                // the item already matches but the curve does not; mCurveBase must not be null
                // here, which stops holding after detaching.
                if (mIsSelected != value || mCurveBase.IsSelected != value)
                {
                    mIsSelected = value;
                    OnLegendItemSelecting(new LegendItemMouseEventArgs());
                }
            }
        }

        /// <summary>
        /// Gets and Sets the HighLight state of the Legend. 
        /// On setting it also notifies the corresponding Curve/Curves.
        /// </summary>
        public bool IsHighlighted
        {
            get { return mIsHighlighted; }
            set
            {
                // Same check as IsSelected: a curve that is out of step with the item is notified
                // even when the item's own value does not change.
                if (mIsHighlighted != value || mCurveBase.IsHiglighted != value)
                {
                    mIsHighlighted = value;
                    OnLegendItemHighlighting(new LegendItemMouseEventArgs());
                }
            }
        }

        #endregion Interface Members

        #region IChartElement Interface
        /// <summary>
        /// Gets or sets the reference of the Chart Object
        /// </summary>
        public IChartControl Chart { get; private set; }

        /// <summary>
        /// This method is called when the chart is Attached
        /// </summary>
        /// <param name="charParam">The Reference of the chart</param>
        public void OnChartAttached(IChartControl charParam)
        {
            Chart = charParam;
        }

        /// <summary>
        /// This method is called when the chart is detached
        /// </summary>
        public void OnChartDetaching()
        {
            // Chart must have been attached first, or this throws; the curve and view references
            // are dropped after removal, so later redraws draw nothing.
            Chart.ChartLegend.RemoveLegendItem(this);
            Chart = null;
            mCurveBase = null;
            mLegendItemView = null;
        }
        #endregion

        #region Disposable Members

        /// <summary>
        /// Disposes the legend item.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the legend item view.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Locking on this guards only against a second Dispose of the same instance; Disposed
            // stops the view from being disposed twice.
            lock (this)
            {
                if (Disposed) return;
                if (disposing)
                {
                    if (mLegendItemView != null) mLegendItemView.Dispose();
                }

                Disposed = true;
            }
        }
        #endregion

        #region Implementing INotifyPropertyChanged
        /// <summary>
        /// Event to be raised when property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
