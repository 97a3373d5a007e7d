/*
 * Adds rubber-band selection to an ItemsControl through a SelectionBoxAdorner placed on it when
 * Enabled is true at attach time. The adorner records an anchor on each mouse press and grows a
 * normalised rectangle while the left button is held. It starts drawing and captures the mouse
 * once both sides exceed 15 units. On release, the rectangle is mapped into the first Canvas in
 * the control's visual tree, and children whose Canvas position and actual size intersect it are
 * collected. Their data contexts go, with the current keyboard modifiers, to the canvas
 * DataContext when it implements IVialSelectionHandler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Xaml.Behaviors;

    public class BoxSelectionBehaviour : Behavior<ItemsControl>
    {
        private SelectionBoxAdorner _selectionBoxAdorner;

        public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled",typeof(bool), typeof(BoxSelectionBehaviour));
        public bool Enabled
        {
            get => (bool)GetValue(EnabledProperty);
            set => SetValue(EnabledProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null)
                return;

            // Enabled is read only here, so changing it after attach neither adds nor removes the
            // adorner.
            if (!Enabled)                
                return;

            // The adorner is created even when no adorner layer exists, so its mouse handlers are
            // still hooked up; only the drawing is lost.
            var adorner = AdornerLayer.GetAdornerLayer(AssociatedObject);
            _selectionBoxAdorner = new SelectionBoxAdorner(AssociatedObject);
            adorner?.Add(_selectionBoxAdorner);
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null && Enabled)
            {
                _selectionBoxAdorner?.Dispose();
            }

            base.OnDetaching();
        }
    }

    public class SelectionBoxAdorner : Adorner
    {
        private readonly UIElement _adornedElement;
        /// <summary>
        /// Kept in the adorned element's coordinates with non-negative Width and Height, whichever
        /// direction the drag goes.
        /// </summary>
        private Rect _selectRect;
        /// <summary>
        /// Set once a drag passes the 15-unit threshold; it gates drawing in OnRender and the hit
        /// test and capture release in EndSelection.
        /// </summary>
        private bool _selectionInProgress;
        /// <summary>
        /// True when the press started inside a Popup whose StaysOpen is false; drags begun there
        /// are not tracked.
        /// </summary>
        private bool _isInPopup;
        private Point _anchorPoint;

        public SelectionBoxAdorner(UIElement adornedElement):
            base(adornedElement)
        {
            _adornedElement = adornedElement;
            _selectRect = new Rect();
            // MouseDown bubbles, so handled presses are included to reset the anchor on every
            // press.
            _adornedElement.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(StartSelection), true);
            _adornedElement.PreviewMouseMove += DrawSelection;
            _adornedElement.PreviewMouseUp += EndSelection;
        }

        public void Dispose()
        {
            _adornedElement.RemoveHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(StartSelection));
            _adornedElement.PreviewMouseMove -= DrawSelection;
            _adornedElement.PreviewMouseUp -= EndSelection;
        }

        /// <summary>
        /// The 10 by 10 size is overwritten by the first move with the left button held, so it is
        /// never drawn.
        /// </summary>
        private void StartSelection(object sender, MouseEventArgs e)
        {
            _anchorPoint = e.GetPosition(_adornedElement);
            _selectRect.Size = new Size(10,10);
            _selectRect.Location = _anchorPoint; ;
            
            // The search starts at the event source, which may lie inside a popup's separate tree
            // rather than under the adorned element.
            var popup = GetParent<Popup>(e.Source as DependencyObject);
            _isInPopup = popup != null && !popup.StaysOpen;
        }

        private void DrawSelection(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && !_isInPopup)
            {
                var currentPoint = e.GetPosition(_adornedElement);
                // Example: anchor (100, 50) and current point (60, 80) give X 60, Y 50, Width 40
                // and Height 30, so dragging up or left still yields a positive-size rectangle.
                if (currentPoint.X < _anchorPoint.X)
                {
                    _selectRect.X = currentPoint.X;
                }
                else
                {
                    _selectRect.X = _anchorPoint.X;
                }

                if (currentPoint.Y < _anchorPoint.Y)
                {
                    _selectRect.Y = currentPoint.Y;
                }
                else
                {
                    _selectRect.Y = _anchorPoint.Y;
                }

                _selectRect.Width = System.Math.Abs(currentPoint.X - _anchorPoint.X);
                _selectRect.Height = System.Math.Abs(currentPoint.Y - _anchorPoint.Y);

                if (!_selectionInProgress)
                {
                    // Both sides must pass the threshold, so a 40 by 12 drag draws nothing.
                    // Capturing the mouse keeps move and up events arriving after the pointer
                    // leaves the control.
                    if (_selectRect.Width > 15 && _selectRect.Height > 15)
                    {
                        _selectionInProgress = true;
                        Mouse.Capture(_adornedElement);
                    }
                }

                // Update makes the layer re-render so OnRender draws the rectangle at its new
                // size.
                var adorner = AdornerLayer.GetAdornerLayer(_adornedElement);
                adorner?.Update();
            }   
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (_selectionInProgress)
            {
                var brush = new SolidColorBrush(SystemColors.HighlightColor) { Opacity = 0.5 };
                var pen = new Pen(SystemColors.HighlightBrush, 1);
                drawingContext.DrawRectangle(brush, pen, _selectRect);
            }
        }

        private void EndSelection(object sender, MouseButtonEventArgs e)
        {
            if (_selectionInProgress)
            {
                _selectionInProgress = false;
                var adorner = AdornerLayer.GetAdornerLayer(_adornedElement);
                adorner?.Update();

                //perform selection
                if (_selectRect.Width > 10 && _selectRect.Height > 10)
                {
                    var canvas = FindVisualChild<Canvas>(_adornedElement);
                    if (canvas != null)
                    {
                        if (canvas.DataContext is IVialSelectionHandler vialCollection)
                        {
                            var items = new List<object>();

                            // The box is mapped back through the inverse of the canvas's
                            // RenderTransform so that it matches the Canvas.Left and Canvas.Top
                            // values of the children. When there is no transform or no inverse,
                            // the box is used unchanged.
                            var transformedSelectionRect =
                            canvas.RenderTransform?.Inverse?.TransformBounds(_selectRect)
                            ?? _selectRect;

                            foreach (var child in canvas.Children)
                            {
                                if (child is FrameworkElement fwElement)
                                {
                                    // A child's position comes only from its Canvas.Left and
                                    // Canvas.Top attached values, so only children placed that way
                                    // are located as expected.
                                    var elementRect = new Rect(new Point(Canvas.GetLeft(fwElement), Canvas.GetTop(fwElement)), new Size(fwElement.ActualWidth, fwElement.ActualHeight));
                                    if (transformedSelectionRect.IntersectsWith(elementRect))
                                    {
                                        items.Add(fwElement.DataContext);
                                    }
                                }
                            }

                            //select
                            if (items.Any())
                            {
                                vialCollection.SelectVials(items, Keyboard.Modifiers);
                            }
                        }
                    }
                }

                // Capture is released only on this path, matching the capture taken when the drag
                // passed the threshold.
                Mouse.Capture(_adornedElement, CaptureMode.None);                
            }
        }

        /// <summary>
        /// Depth-first, pre-order search: each child is tested before its descendants. The first
        /// match in child order wins even if a shallower match sits under a later sibling. Null
        /// input returns null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T)
                    {
                        return (T) child;
                    }

                    var childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Walks visual parents until that chain ends, then continues through logical parents from
        /// the topmost visual ancestor. It returns null when neither chain reaches a T, and at once
        /// for null input.
        /// </summary>
        private static T GetParent<T>(DependencyObject obj) where T : class
        {
            while (true)
            {
                if (obj == null)
                    return null;
                if (obj is T parent)
                    return parent;

                var visualParent = VisualTreeHelper.GetParent(obj);
                if (visualParent == null)
                    break;

                obj = visualParent;
            }

            while (true)
            {
                if (obj == null)
                    return null;
                if (obj is T parent)
                    return parent;

                obj = LogicalTreeHelper.GetParent(obj);
            }
        }
    }
}
