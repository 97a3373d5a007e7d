using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
   /// <summary>
   ///   Drawing Points over X Axis and Y Axis
   /// </summary>
   public class DataPointElement : FrameworkElement, IDisposable
   {
      #region Fields

      /// <summary>
      ///   instance of visual collections
      /// </summary>
      private readonly VisualCollection children;

      /// <summary>
      ///   the instance of Point Style initializer.
      /// </summary>
      private readonly PointStyle unHighlightStyle;

      /// <summary>
      ///   the instance of Point Style initializer.
      /// </summary>
      private readonly PointStyle unSelectStyle;

      /// <summary>
      ///   the highlight state enabled by the parent
      /// </summary>
      internal bool ParentHighlightState;

      /// <summary>
      ///   the selection state enabled by the parent
      /// </summary>
      internal bool ParentSelectionState;

      /// <summary>
      ///   the point instance
      /// </summary>
      public Point Point;

      /// <summary>
      ///   the point at which the marker is drawn
      /// </summary>
      internal Point TargetPoint;

      /// <summary>
      ///   Indicates whether the object is disposed or not
      /// </summary>
      private bool disposed;

      /// <summary>
      ///   the instance of Is highlighted
      /// </summary>
      private bool isHighlighted;

      /// <summary>
      ///   the instance of Is selected
      /// </summary>
      private bool isSelected;

      #endregion Fields

      #region Property

      /// <summary>
      ///   Gets or Sets value for point Marker style
      /// </summary>
      public PointStyles MarkerStyles { get; set; }

      /// <summary>
      ///   Gets or Sets value for point Label
      /// </summary>
      public LabelStyle LabelStyle { get; set; }

      /// <summary>
      ///   Gets or Sets IsSelectionEnabled value
      /// </summary>
      public bool IsSelectionEnabled { get; set; }

      /// <summary>
      ///   Gets or Sets IsHighlightingEnabled value
      /// </summary>
      public bool IsHighlightingEnabled { get; set; }

      /// <summary>
      ///   Gets or Sets IsHighlighted value
      /// </summary>
      public bool IsHighlighted
      {
         get { return isHighlighted; }
         set
         {
            // A change is let through when either the parent state or the point's own flag allows
            // it. The mouse-over path requires both.
            if (!ParentHighlightState && !IsHighlightingEnabled)
            {
               return;
            }
            if (IsHighlighted == value)
            {
               return;
            }
            // The field is set before the event so handlers see the new state.
            // OnPointHighlightChanged reverts it if a handler sets Handled.
            isHighlighted = value;
            var eventArgs = new PointHighlightChangedEventArgs(this);

            OnPointHighlightChanged(eventArgs);
         }
      }

      /// <summary>
      ///   Gets or Sets IsSelected value
      /// </summary>
      public bool IsSelected
      {
         get { return isSelected; }
         set
         {
            // As with highlighting, either the parent state or the point's own flag is enough to
            // allow a programmatic selection change.
            if (!ParentSelectionState && !IsSelectionEnabled)
            {
               return;
            }
            if (isSelected == value)
            {
               return;
            }
            isSelected = value;
            var eventArgs = new PointSelectionChangedEventArgs(this);

            OnPointSelectionChanged(eventArgs);
         }
      }

      /// <summary>
      ///   Gets or sets a value indicating whether this instance is point visible.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is point visible; otherwise, <c>false</c>.
      /// </value>
      internal bool IsPointVisible { get; set; }

      #endregion Property

      #region Constructors

      /// <summary>
      ///   Initializes a new instance performing default initialization
      /// </summary>
      public DataPointElement()
      {
         // Children are owned by this element and are reported through VisualChildrenCount and
         // GetVisualChild.
         children = new VisualCollection(this);

         MarkerStyles = new PointStyles();
         LabelStyle = new LabelStyle();

         unHighlightStyle = new PointStyle();
         unSelectStyle = new PointStyle();

         IsPointVisible = true;
         Focusable = true;
      }

      #endregion Constructors

      #region Event

      /// <summary>
      ///   Occurs when Selection of Point changes.
      /// </summary>
      public event EventHandler<PointSelectionChangedEventArgs> PointSelectionChanged;

      /// <summary>
      ///   Occurs when Highlight state of point changes
      /// </summary>
      public event EventHandler<PointHighlightChangedEventArgs> PointHighlightChanged;

      /// <summary>
      ///   Occurs when point status like Highlight or Selection changes
      /// </summary>
      public event EventHandler<PointStatusChangedEventArgs> PointStatusChanged;

      #endregion Event

      #region Methods

      /// <summary>
      ///   OnIsMouseDirectlyOverChanged:
      ///   (Virtual Function) It is overriden to get orientation of the
      ///   Point.
      ///   It ensures that if the mouse is directly over the point only
      ///   then the
      ///   next codes get executed.
      /// </summary>
      protected override void OnIsMouseDirectlyOverChanged(DependencyPropertyChangedEventArgs e)
      {
         base.OnIsMouseDirectlyOverChanged(e);

         // Hover highlighting needs both the parent state and the point flag, which is stricter
         // than the IsHighlighted setter.
         if (!ParentHighlightState || !IsHighlightingEnabled)
         {
            return;
         }

         if (IsMouseDirectlyOver)
         {
            if (!isHighlighted)
            {
               isHighlighted = true;
               var eventArgs = new PointHighlightChangedEventArgs(this);

               OnPointHighlightChanged(eventArgs);
            }
         }
         else
         {
            if (isHighlighted)
            {
               isHighlighted = false;
               var eventArgs = new PointHighlightChangedEventArgs(this);
               OnPointHighlightChanged(eventArgs);
            }
         }

         // This arranges a second time, because OnPointHighlightChanged already calls ArrangePass
         // unless the change was handled.
         ArrangePass();
      }

      /// <summary>
      ///   Default behavior for Point selection handling mouse left
      ///   button
      ///   click
      /// </summary>
      /// <param name="e">
      ///   instance containing the event data
      /// </param>
      protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
      {
         // The base call runs before the null check, so a null argument is only rejected
         // afterward.
         base.OnMouseLeftButtonDown(e);

         if (e == null)
         {
            throw new ArgumentNullException("e");
         }

         // Double clicks and longer click sequences do not toggle the selection, so a double click
         // does not undo a single click.
         if (e.ClickCount != 1)
         {
            return;
         }

         if (ParentSelectionState && IsSelectionEnabled)
         {
            isSelected = !isSelected;

            var eventArgs = new PointSelectionChangedEventArgs(this);
            OnPointSelectionChanged(eventArgs);
         }
      }

      /// <summary>
      ///   Called when [ point selection changed ]
      /// </summary>
      /// <param name="e">
      ///   instance containing the event data
      /// </param>
      internal void OnPointSelectionChanged(PointSelectionChangedEventArgs e)
      {
         if (isSelected)
         {
            if (PointSelectionChanged != null)
            {
               PointSelectionChanged(this, e);
            }
            // Handled vetoes the change: the flag is flipped back and no style or status event
            // follows.
            if (e.Handled)
            {
               isSelected = !isSelected;
               return;
            }

            SelectionPointChanged(true);
         }
         else
         {
            if (PointSelectionChanged != null)
            {
               PointSelectionChanged(this, e);
            }
            if (e.Handled)
            {
               isSelected = !isSelected;
               return;
            }
            SelectionPointChanged(false);
         }
         // PointStatusChanged is raised only for selection changes that were not vetoed. Highlight
         // changes never raise it.
         if (PointStatusChanged != null)
         {
            var eventArgs = new PointStatusChangedEventArgs(
                this,
                OperationTypes.Selection);

            PointStatusChanged(this, eventArgs);
         }

         ArrangePass();
      }

      /// <summary>
      ///   Called when [point highlight changed].
      /// </summary>
      /// <param name="e">
      ///   instance containing the event data
      /// </param>
      internal void OnPointHighlightChanged(PointHighlightChangedEventArgs e)
      {
         if (isHighlighted)
         {
            if (PointHighlightChanged != null)
            {
               PointHighlightChanged(this, e);
            }
            if (e.Handled)
            {
               isHighlighted = !isHighlighted;
               return;
            }

            HighlightPointChanged(true);
         }
         else
         {
            if (PointHighlightChanged != null)
            {
               PointHighlightChanged(this, e);
            }

            if (e.Handled)
            {
               isHighlighted = !isHighlighted;
               return;
            }

            HighlightPointChanged(false);
         }

         ArrangePass();
      }

      /// <summary>
      ///   Call this method to notify Point change to Datapoint
      ///   element
      /// </summary>
      /// <param name="isCurveHighlighted">
      ///   boolean value to
      ///   highlight the curve
      /// </param>
      internal void HighlightPointChanged(bool isCurveHighlighted)
      {
         if (isCurveHighlighted)
         {
            // The current default style is saved into unHighlightStyle before it is overwritten,
            // so RestoreHighlight can bring it back.
            CopyBeforChangingHighlight();
            ApplyPointHighlightStyle();
         }
         else
         {
            RestoreHighlight();
         }
      }

      /// <summary>
      ///   Call this method to notify Point change to Datapoint
      ///   element
      /// </summary>
      /// <param name="isCurveSelected">
      ///   boolean value to
      ///   select the curve
      /// </param>
      internal void SelectionPointChanged(bool isCurveSelected)
      {
         if (isCurveSelected)
         {
            // The style before selection is saved into unSelectStyle. While highlighted, the saved
            // value is the pre-highlight style and not the highlight style now in DefaultStyle.
            CopyBeforChangingSelection();
            ApplyPointSelectionStyle();
         }
         else
         {
            ApplyPointUnselectionStyle();
         }
      }

      /// <summary>
      ///   Restores the highlight.
      /// </summary>
      private void RestoreHighlight()
      {
         // Ending a highlight on a selected point reapplies the selection style, not the saved
         // pre-highlight style.
         GetStylesInterchanged(
             isSelected ? MarkerStyles.SelectionStyle : unHighlightStyle,
             MarkerStyles.DefaultStyle);
      }

      /// <summary>
      ///   Applies the point highlight style.
      /// </summary>
      private void ApplyPointHighlightStyle()
      {
         GetStylesInterchanged(
             MarkerStyles.HighlightStyle,
             MarkerStyles.DefaultStyle);
      }

      /// <summary>
      ///   Copies the before Changing Highlight.
      /// </summary>
      private void CopyBeforChangingHighlight()
      {
         GetStylesInterchanged(
             MarkerStyles.DefaultStyle,
             unHighlightStyle);
      }

      /// <summary>
      ///   Copies the before Changing Selection.
      /// </summary>
      private void CopyBeforChangingSelection()
      {
         GetStylesInterchanged(
             isHighlighted ? unHighlightStyle : MarkerStyles.DefaultStyle,
             unSelectStyle);
      }

      /// <summary>
      ///   Applies the point selection style.
      /// </summary>
      private void ApplyPointSelectionStyle()
      {
         GetStylesInterchanged(
             MarkerStyles.SelectionStyle,
             MarkerStyles.DefaultStyle);
      }

      /// <summary>
      ///   Applies the point unselection style.
      /// </summary>
      private void ApplyPointUnselectionStyle()
      {
         if (isHighlighted)
         {
            // Unselecting while highlighted moves the pre-selection style into the un-highlight
            // slot, so a later RestoreHighlight returns to it.
            GetStylesInterchanged(unSelectStyle, unHighlightStyle);

            GetStylesInterchanged(
                unHighlightStyle,
                MarkerStyles.DefaultStyle);
         }
         else
         {
            GetStylesInterchanged(unSelectStyle, MarkerStyles.DefaultStyle);
         }
      }

      /// <summary>
      ///   Gets the Styles interchanged.
      /// </summary>
      /// <param name="source"> Source to Copy </param>
      /// <param name="target"> Target to Paste</param>
      [SuppressMessage(
         "Microsoft.Performance",
          "CA1822:MarkMemberAsStatic")]
      private void GetStylesInterchanged(
          PointStyle source,
          PointStyle target)
      {
         // The fields are copied one by one so the two styles stay separate objects. The Brush and
         // Pen references are shared, while Visibility is not copied.
         target.Brush = source.Brush;
         target.Pen = source.Pen;
         target.Style = source.Style;
         target.Size = source.Size;
      }

      #endregion Methods

      #region Protected Methods

      /// <summary>
      ///   Adds the visual.
      /// </summary>
      /// <param name="visual"> The visual.</param>
      internal void AddVisual(Visual visual)
      {
         // Null visuals and duplicates are skipped, since a visual can have only one parent.
         if (visual == null || children.Contains(visual))
         {
            return;
         }
         children.Add(visual);
      }

      /// <summary>
      ///   Measure pass of the point; nothing needs to be measured.
      /// </summary>
      [SuppressMessage(
         "Microsoft.Performance",
          "CA1822:MarkMemberAsStatic")]
      public void MeasurePass()
      {
      }

      /// <summary>
      ///   Arranges the child visuals
      /// </summary>
      public void ArrangePass()
      {
         // Children are rebuilt from scratch on every call, so the current DefaultStyle is always
         // the one drawn.
         children.Clear();
         if (!IsPointVisible)
         {
            return;
         }

         if (MarkerStyles.DefaultStyle.Visibility)
         {
            var markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(
                MarkerStyles.DefaultStyle.Style);

            children.Add(
                markerGeometry.GetGeometryVisual(
                    TargetPoint,
                    MarkerStyles.DefaultStyle));
         }

         if (LabelStyle.Visibility)
         {
            // The label is pushed out by half the marker size plus 10 on each side. A 6x6 marker
            // gives a margin of 13 all round.
            LabelStyle.Margin = GetMarginForLabel();
            children.Add(
                PointLabels.LabelGeometry.GetGeometryVisual(
                    LabelStyle,
                    TargetPoint));
         }
      }

      /// <summary>
      ///   Gets the margin for label
      /// </summary>
      /// <returns> returns the margin</returns>
      private Thickness GetMarginForLabel()
      {
         var margin = new Thickness
                      {
                         Left = 
                      MarkerStyles.DefaultStyle.Size.Width / 2 + 10
                     };

         margin.Right = margin.Left;

         margin.Top = MarkerStyles.DefaultStyle.Size.Height / 2 + 10;
         margin.Bottom = margin.Top;

         return margin;
      }

      /// <summary>
      ///   Returns the visual child at the specified index.
      /// </summary>
      /// <param name="index">
      ///   The zero-based index of the requested child element
      ///   in the collection.
      /// </param>
      /// <returns>
      ///   The requested child element.
      ///   This should not return null; if the provided index
      ///   is out of
      ///   range, an exception is thrown.
      /// </returns>
      protected override Visual GetVisualChild(int index)
      {
         // An index outside the children range throws instead of returning null, as WPF expects
         // from GetVisualChild.
         if (index < 0 || index >= children.Count)
         {
            throw new ArgumentOutOfRangeException("index");
         }

         return children[index];
      }

      /// <summary>
      ///   Gets the number of visual child elements within this
      ///   element.
      /// </summary>
      /// <returns>
      ///   The number of visual child elements for this element.
      /// </returns>
      protected override int VisualChildrenCount
      {
         get { return children.Count; }
      }

      #endregion Protected Methods

      #region IDisposable Members

      /// <summary>
      ///   Releases unmanaged and - optionally - managed resources
      ///   Override this method in inherited classes to dispose
      ///   those objects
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
         // Disposing only clears the children. The element stays in the tree and its events stay
         // subscribed.
         lock (this)
         {
            if (disposed)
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

            disposed = true;
         }
      }
      #endregion IDisposable Members
   }
}
