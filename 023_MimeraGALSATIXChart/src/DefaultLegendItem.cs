using System;
using System.ComponentModel;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
   /// <summary>
   ///   A default legend item
   /// </summary>
   public class DefaultLegendItem : ILegendItem, INotifyPropertyChanged, IDisposable, IChartElement
   {
      #region Fields

      /// <summary>
      ///   curve of Legend
      /// </summary>
      private ICurveBase mCurveBase;

      /// <summary>
      ///   the instance of Is highlighted
      /// </summary>
      private bool mIsHighlighted;

      /// <summary>
      ///   the instance of Is selected
      /// </summary>
      private bool mIsSelected;

      /// <summary>
      ///   the legend item view
      /// </summary>
      private LegendItemView mLegendItemView;

      /// <summary>
      ///   the instance of Visibility
      /// </summary>
      private bool mVisibility;

      /// <summary>
      ///   Indicates whether the object is disposed or not
      /// </summary>
      private bool disposed;
      #endregion Fields

      /// <summary>
      ///   the name of the legend item
      /// </summary>
      private string mLegendName = string.Empty;

      #region Constructors

      /// <summary>
      ///   Default Constructor
      /// </summary>
      /// <param name="curve">
      ///   the curve base instance
      /// </param>
      internal DefaultLegendItem(CurveBase curve)
      {
         // A null curve throws on the next line.
         mCurveBase = curve;
         mVisibility = mCurveBase.IsLegendVisible;
         mLegendName = mCurveBase.CurveName;
      }

      #endregion Constructors

      #region Event

      /// <summary>
      ///   Occurs when the Selection state of LegendItem is about to change
      /// </summary>
      public event EventHandler<LegendItemMouseEventArgs> LegendItemSelecting;

      /// <summary>
      ///   Occurs when the Selection state of LegendItem has been changed
      /// </summary>
      public event EventHandler<LegendItemMouseEventArgs> LegendItemSelected;

      /// <summary>
      ///   Occurs when the Highlight state of LegendItem is about to change
      /// </summary>
      public event EventHandler<LegendItemMouseEventArgs> LegendItemHighlighting;

      /// <summary>
      ///   Occurs when the Highlight state of LegendItem has been changed
      /// </summary>
      public event EventHandler<LegendItemMouseEventArgs> LegendItemHighlighted;

      #endregion Event

      #region Property

      /// <summary>
      ///   Gets the chart this legend item is attached to
      /// </summary>
      public IChartControl Chart { get; private set; }

      /// <summary>
      ///   Gets the Type of this Legend Item
      /// </summary>
      public LegendType Type
      { 
         get { return LegendType.Default; } }

      /// <summary>
      ///   Gets or sets the Name of this legend item.
      /// </summary>
      public string Name
      {
         get { return mLegendName; }
         set { mLegendName = value; }
      }

      /// <summary>
      ///   Gets the Graphics which represents this Legend Item.
      /// </summary>
      public FrameworkElement Graphics
      {
         // The view is created lazily on first access and then filled from the curve.
         get
         {
            if (mLegendItemView != null)
            {
               return mLegendItemView;
            }

            mLegendItemView = new LegendItemView(this);

            UpdateLegend();
            return mLegendItemView;
         }
      }

      /// <summary>
      ///   Gets the instance of parent curve
      /// </summary>
      public ICurveBase ParentCurve
      {
         get { return mCurveBase; }
      }

      /// <summary>
      ///   Gets or sets the Visibility as set from legend chekbox.
      ///   So that manager has the options to
      ///   Show/Hide legendItem physically when mLegendItemView
      ///   changes its graphical format
      ///   Also updates the display when IsLegendVisible property of curve changes
      /// </summary>
      public bool Visibility
      {
         get { return mVisibility; }
         set
         {
            // Setting the same value raises no notification and does not touch the view.
            if (mVisibility != value)
            {
               mVisibility = value;
               ChangeLegendVisibility();
               OnPropertyChanged("Visibility");
            }
         }
      }

      /// <summary>
      ///   Update legend as curve base properties changes
      /// </summary>
      public void UpdateLegend()
      {
         // Until Graphics has been read there is no view, so this call has no effect.
         if (mLegendItemView != null)
         {
            mLegendItemView.LegendText = mCurveBase.CurveName;

            UpdateLegendDrawing();
            ChangeLegendVisibility();
         }
      }

      /// <summary>
      ///   Gets or sets a value indicating whether this instance is selected.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
      /// </value>
      public bool IsSelected
      {
         get { return mIsSelected; }
         set
         {
            // The setter also runs when only the curve is out of step with the requested value,
            // which pushes the state back onto the curve.
            if (mIsSelected != value || mCurveBase.IsSelected != value)
            {
               mIsSelected = value;
               OnLegendItemSelecting(new LegendItemMouseEventArgs());
            }
         }
      }

      /// <summary>
      ///   Gets or sets a value indicating whether this instance is higlighted.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is higlighted; otherwise, <c>false</c>.
      /// </value>
      public bool IsHighlighted
      {
         get { return mIsHighlighted; }
         set
         {
            // The setter also runs when only the curve's highlight differs, so the curve can be
            // resynced.
            if (mIsHighlighted != value || mCurveBase.IsHiglighted != value)
            {
               mIsHighlighted = value;
               OnLegendItemHighlighting(new LegendItemMouseEventArgs());
            }
         }
      }

      #endregion Property

      #region Methods

      /// <summary>
      ///   Update the legend drawing visual for the legend view
      /// </summary>
      private void UpdateLegendDrawing()
      {
         mLegendItemView.LegendGraphics.ClearAllDrawingVisual();

         CurveBase curve = mCurveBase as CurveBase;
         if (curve != null)
         {
            mLegendItemView.LegendGraphics.AddDrawingVisual(curve.GetLegendGraphics());
         }
      }

      /// <summary>
      ///   Changes the legend visibility status
      /// </summary>
      private void ChangeLegendVisibility()
      {
         if (mLegendItemView == null || mCurveBase == null)
         {
            return;
         }

         // The view already exists here, so reading Graphics returns it and does not create a new
         // one or recurse.
         if (Graphics != null)
         {
            // The item is collapsed when either the legend checkbox is off or the curve reports no
            // legend.
            if (!mVisibility ||
                !mCurveBase.IsLegendAvailable)
            {
               Graphics.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
               Graphics.Visibility = System.Windows.Visibility.Visible;
            }
         }
      }

      /// <summary>
      ///   Event handler for curve base properties change
      /// </summary>
      private void OnCurvePropertyChanged(object sender,
          PropertyChangedEventArgs e)
      {
         if (e != null)
         {
            if (e.PropertyName == "CurveName")
            {
               CurveBase curve = sender as CurveBase;
               if (curve != null)
               {
                  // Only the name is updated. The view's text changes only on the next
                  // UpdateLegend.
                  Name = curve.CurveName;
               }
            }
         }
      }

      /// <summary>
      /// A handler that sets Handled stops the change from reaching the curve. mIsSelected keeps
      /// the new value anyway, so it can differ from the curve afterward.
      /// </summary>
      public void OnLegendItemSelecting(LegendItemMouseEventArgs e)
      {
         if (e == null)
         {
            throw new ArgumentNullException("e");
         }
         EventHandler<LegendItemMouseEventArgs> handler = LegendItemSelecting;
         if (handler != null)
         {
            handler(this, e);
         }

         if (e.Handled)
         {
            return;
         }
         // The curve follows the legend only when selection is enabled on the curve.
         // LegendItemSelected is raised either way.
         if (mCurveBase != null && mCurveBase.IsSelectionEnabled)
         {
            mCurveBase.IsSelected = mIsSelected;
         }
         OnLegendItemSelected(new LegendItemMouseEventArgs());
      }

      public void OnLegendItemSelected(LegendItemMouseEventArgs e)
      {
         EventHandler<LegendItemMouseEventArgs> handler = LegendItemSelected;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      /// <summary>
      /// This mirrors OnLegendItemSelecting: Handled vetoes the push to the curve, while
      /// mIsHighlighted stays changed.
      /// </summary>
      public void OnLegendItemHighlighting(LegendItemMouseEventArgs e)
      {
         if (e == null)
         {
            throw new ArgumentNullException("e");
         }
         EventHandler<LegendItemMouseEventArgs> handler = LegendItemHighlighting;
         if (handler != null)
         {
            handler(this, e);
         }

         if (e.Handled)
         {
            return;
         }
         if (mCurveBase != null && mCurveBase.IsHighlightingEnabled)
         {
            mCurveBase.IsHiglighted = mIsHighlighted;
         }
         OnLegendItemHighlighted(new LegendItemMouseEventArgs());
      }

      public void OnLegendItemHighlighted(LegendItemMouseEventArgs e)
      {
         EventHandler<LegendItemMouseEventArgs> handler = LegendItemHighlighted;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      public void OnChartAttached(IChartControl chartControl)
      {
         this.Chart = chartControl;
         // Type is always Default for this class, so the condition depends on the curve alone. The
         // curve must be a CurveBase or the cast throws.
         if (mCurveBase != null && Type == LegendType.Default)
         {
            ((CurveBase)mCurveBase).PropertyChanged += OnCurvePropertyChanged;
            this.Chart.ChartLegend.AddLegendItem(this);
         }
      }

      /// <summary>
      /// This assumes OnChartAttached ran earlier. The curve and chart are dereferenced without
      /// null checks, so a second detach throws.
      /// </summary>
      public void OnChartDetaching()
      {
         ((CurveBase)mCurveBase).PropertyChanged -= OnCurvePropertyChanged;
         this.Chart.ChartLegend.RemoveLegendItem(this);
         this.Chart = null;
         mCurveBase = null;
         mLegendItemView = null;
      }
      #endregion Methods

      #region IDisposable Members
      ///<summary>
      /// Gets or sets a value indicating whether Object is disposed or not
      ///</summary>
      protected bool Disposed
      {
         get { return disposed; }
         set { disposed = value; }
      }

      /// <summary>
      ///   Releases unmanaged and - optionally - managed resources
      ///   Override this method in inherited classes to dispose those objects
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources
      /// </summary>
      /// <param name="disposing">
      /// The disposing flag passed from IDisposable.Dispose method
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
         // Repeated Dispose calls are no-ops. The view is disposed only through Dispose(true).
         lock (this)
         {
            if (Disposed)
            {
               return;
            }

            if (disposing)
            {
               if (mLegendItemView != null)
               {
                  mLegendItemView.Dispose();
               }
            }

            Disposed = true;
         }
      }
      #endregion IDisposable Members

      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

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
