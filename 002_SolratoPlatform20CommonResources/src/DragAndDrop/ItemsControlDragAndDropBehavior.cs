/*
 * Lets the user reorder the items of an ItemsControl by dragging them with the left mouse button.
 * A press records the start point. A move past the system drag distance then starts a WPF drag
 * that carries the item under the pointer, provided it is of DragDataType. While the drag runs,
 * the control's own drag events show a floating copy of the item (DragAdorner) and an insert line
 * (ItemsControlInsertAdorner). On a drop onto an item whose view model accepts the dragged one,
 * the control's DataContext is asked to move the item from its old index to its new one. The
 * fields hold the state of a single drag: adorners are removed on leave and drop, and the dragged
 * item is cleared on drop, on mouse up and once the drag ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.Resources.Helpers;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class ItemsControlDragAndDropBehavior : Behavior<ItemsControl>
    {
        /// <summary>
        /// Floating copy of the dragged item, created when the drag starts or on a later DragEnter
        /// and removed by RemoveAdorners.
        /// </summary>
        private DragAdorner _dragAdorner;
        /// <summary>
        /// Insert line over the target container. It is created on DragEnter only when
        /// UseInsertMarker is true and a container is under the pointer.
        /// </summary>
        private ItemsControlInsertAdorner _insertAdorner;
        /// <summary>
        /// Non-null only while a drag started by this behavior is under way; every drag handler
        /// tests it, so drags coming from elsewhere are ignored.
        /// </summary>
        private object _draggedViewModel;
        /// <summary>
        /// Set by a left-button press and cleared on mouse up or once a move passes the drag
        /// threshold, so one press starts at most one drag.
        /// </summary>
        private bool _isMouseClicked;
        /// <summary>
        /// Press point relative to _parentWindow. IsDragMovement measures the threshold from it,
        /// and it is also the first position of the drag adorner.
        /// </summary>
        private Point _mousePosition;
        /// <summary>
        /// Both the press and the later moves are measured against this window, so IsDragMovement
        /// compares positions in one coordinate space.
        /// </summary>
        private Window _parentWindow;

        /// <summary>
        /// Template for the floating copy; in OnDragEnter a null template means no copy is added.
        /// </summary>
        public static readonly DependencyProperty DragDataTemplateProperty =
            DependencyProperty.Register(
                nameof(DragDataTemplate), typeof(DataTemplate),
                typeof(ItemsControlDragAndDropBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Only items of this type start a drag, and the type is also the format key of the drag
        /// data. It must be set before a drag, because OnPreviewMouseMove calls IsInstanceOfType on
        /// it.
        /// </summary>
        public static readonly DependencyProperty DragDataTypeProperty =
            DependencyProperty.Register(
                nameof(DragDataType), typeof(Type),
                typeof(ItemsControlDragAndDropBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty UseInsertMarkerProperty =
            DependencyProperty.Register(
                nameof(UseInsertMarker), typeof(bool),
                typeof(ItemsControlDragAndDropBehavior), new PropertyMetadata(true));

        /// <summary>
        /// When true, no drag starts, OnDragEnter does nothing and OnIsInactiveChanged turns
        /// AllowDrop off.
        /// </summary>
        public static readonly DependencyProperty IsInactiveProperty =
            DependencyProperty.Register(
                nameof(IsInactive), typeof(bool),
                typeof(ItemsControlDragAndDropBehavior), new PropertyMetadata(false, OnIsInactiveChanged));

        public DataTemplate DragDataTemplate
        {
            get => (DataTemplate)GetValue(DragDataTemplateProperty);
            set => SetValue(DragDataTemplateProperty, value);
        }

        public Type DragDataType
        {
            get => (Type)GetValue(DragDataTypeProperty);
            set => SetValue(DragDataTypeProperty, value);
        }

        public bool UseInsertMarker
        {
            get => (bool)GetValue(UseInsertMarkerProperty);
            set => SetValue(UseInsertMarkerProperty, value);
        }

        public bool IsInactive
        {
            get => (bool)GetValue(IsInactiveProperty);
            set => SetValue(IsInactiveProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // AllowDrop is required for the control to receive the drag events hooked below; it is
            // set regardless of IsInactive.
            AssociatedObject.AllowDrop = true;
            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            AssociatedObject.DragEnter += OnDragEnter;
            AssociatedObject.DragOver += OnDragOver;
            AssociatedObject.DragLeave += OnDragLeave;
            AssociatedObject.Drop += OnDrop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove -= OnPreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            AssociatedObject.DragEnter -= OnDragEnter;
            AssociatedObject.DragOver -= OnDragOver;
            AssociatedObject.DragLeave -= OnDragLeave;
            AssociatedObject.Drop -= OnDrop;
        }

        /// <summary>
        /// Keeps AllowDrop in step with IsInactive. A change made before attachment is skipped, and
        /// OnAttached then sets AllowDrop to true.
        /// </summary>
        private static void OnIsInactiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool isInactive && 
                d is ItemsControlDragAndDropBehavior itemsControlDragAndDropBehavior && 
                itemsControlDragAndDropBehavior.AssociatedObject != null)
            {
                itemsControlDragAndDropBehavior.AssociatedObject.AllowDrop = !isInactive;
            }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isMouseClicked = true;
            var mouseDownSource = e.OriginalSource as Visual;
            _parentWindow = mouseDownSource.FindAncestor<Window>();
            _mousePosition = e.GetPosition(_parentWindow);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // An inactive control still records presses here but never starts a drag.
            if (!_isMouseClicked || !IsDragMovement(e.GetPosition(_parentWindow)) || IsInactive)
            {
                return;
            }
            
            // Hit-tests the current pointer position. It yields null when no item container is
            // there, and IsInstanceOfType then rejects the null.
            _draggedViewModel = GetViewModelFromPointInItemsControl(AssociatedObject, e.GetPosition(AssociatedObject));
            if (DragDataType.IsInstanceOfType(_draggedViewModel))
            {
                _isMouseClicked = false;

                _dragAdorner = new DragAdorner(
                    sender as UIElement,
                    AdornerLayer.GetAdornerLayer(AssociatedObject),
                    _draggedViewModel,
                    DragDataTemplate);
                // The press point is in window coordinates, as _mousePosition is measured against
                // _parentWindow.
                _dragAdorner.Update(_mousePosition);

                var dragData = new DataObject();
                dragData.SetData(DragDataType, _draggedViewModel);
                // DoDragDrop blocks until the drop or cancel and runs the drag handlers meanwhile;
                // clearing the dragged item afterwards ends their activity.
                DragDrop.DoDragDrop(AssociatedObject, dragData, DragDropEffects.Move);
                _draggedViewModel = null;
            }

            _isMouseClicked = false;
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseClicked = false;
            _draggedViewModel = null;
        }

        /// <summary>
        /// Checks the item under the pointer. If its view model implements
        /// IItemsControlDropTargetViewModel and accepts the dragged item, the effect is Move and
        /// the adorners are created; otherwise the effect is None.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (_draggedViewModel != null && !IsInactive)
            {
                var itemsControl = (ItemsControl)sender;
                // Uses the layer over the window's content so the adorners aren't clipped to the
                // control. It throws when the control has no window or the window's content isn't
                // a Visual.
                var adornerLayer = AdornerLayer.GetAdornerLayer(
                    Window.GetWindow(itemsControl)?.Content as Visual ?? throw new System.InvalidOperationException());
                
                var itemContainer = GetItemContainerFromPointInItemsControl(
                    itemsControl, 
                    e.GetPosition(itemsControl));
                if (GetItemViewModelFromItemContainer(itemsControl, itemContainer) is IItemsControlDropTargetViewModel dropTargetViewModel && 
                    dropTargetViewModel.IsValidDropTarget(_draggedViewModel))
                {
                    e.Effects = DragDropEffects.Move;

                    // The adorner usually already exists from OnPreviewMouseMove; this rebuilds it
                    // after OnDragLeave has removed it.
                    if (DragDataTemplate != null && _dragAdorner == null)
                    {
                        _dragAdorner = new DragAdorner(
                            itemsControl,
                            adornerLayer,
                            _draggedViewModel,
                            DragDataTemplate);
                        _dragAdorner.Update(e.GetPosition(itemsControl));
                    }

                    if (itemContainer != null && UseInsertMarker && _insertAdorner == null)
                    {
                        var isTopOrLeftHalf = IsPointInTopOrLeftHalf(itemsControl, e);
                        // The helper returns true when items run top to bottom, and the adorner
                        // then draws a horizontal line above or below the item.
                        var isListVertical = IsItemControlOrientationHorizontal(itemsControl);
                        _insertAdorner = new ItemsControlInsertAdorner(
                            isTopOrLeftHalf, 
                            isListVertical,
                            itemContainer, 
                            adornerLayer);
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Moves the floating copy with the pointer and flips the insert line to the other edge as
        /// the pointer crosses the middle of the item.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            if (_draggedViewModel != null && e.Effects != DragDropEffects.None)
            {
                var itemsControl = (ItemsControl)sender;
                
                if (_dragAdorner != null)
                {
                    _dragAdorner.Update(e.GetPosition(itemsControl));
                }

                if (_insertAdorner != null)
                {
                    _insertAdorner.IsTopOrLeftHalf = IsPointInTopOrLeftHalf(itemsControl, e);
                    _insertAdorner.InvalidateVisual();
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Both adorners go, and the next DragEnter recreates them.
        /// </summary>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            RemoveAdorners();
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (_draggedViewModel != null && e.Effects != DragDropEffects.None)
            {
                if (sender is ItemsControl itemsControl)
                {
                    var itemContainer = GetItemContainerFromPointInItemsControl(
                        itemsControl, 
                        e.GetPosition(itemsControl));
                    if (itemContainer != null &&
                        GetItemViewModelFromItemContainer(itemsControl, itemContainer) is IItemsControlDropTargetViewModel dropTargetViewModel &&
                        dropTargetViewModel.IsValidDropTarget(_draggedViewModel))
                    {
                        // The behavior never edits the items itself; without an
                        // IItemsControlDragAndDropViewModel DataContext nothing moves.
                        if (AssociatedObject.DataContext is IItemsControlDragAndDropViewModel itemsControlDragAndDropViewModel)
                        {
                            var oldIndex = itemsControl.Items.IndexOf(_draggedViewModel);
                            var newIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(itemContainer);
                            // The index is adjusted for where the dragged item lands after its
                            // removal. With A B C D E, dragging B (1) onto the top half of D (3)
                            // gives 2, so B lands between C and D. Dragging D (3) onto the bottom
                            // half of B (1) also gives 2, so D lands between B and C. Dropping
                            // onto the dragged item itself keeps the index, so no Move is issued.
                            if (!IsPointInTopOrLeftHalf(itemsControl, e) && newIndex < oldIndex)
                            {
                                ++newIndex;
                            }

                            if (IsPointInTopOrLeftHalf(itemsControl, e) && newIndex > oldIndex)
                            {
                                --newIndex;
                            }
                            
                            if (oldIndex != newIndex)
                            {
                                itemsControlDragAndDropViewModel.Move(oldIndex, newIndex, _draggedViewModel);
                            }
                        }
                    }
                }
            }

            // Cleared whatever the outcome, so a refused drop leaves no state behind.
            _draggedViewModel = null;
            RemoveAdorners();
            e.Handled = true;
        }

        /// <summary>
        /// Getting the ViewModel at the given point (mouse cursor position)
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="position"></param>
        /// <returns>ViewModel object</returns>
        public static object GetViewModelFromPointInItemsControl(ItemsControl itemsControl, Point position)
        {
            var itemContainer = GetItemContainerFromPointInItemsControl(itemsControl, position);
            return GetItemViewModelFromItemContainer(itemsControl, itemContainer);
        }

        /// <summary>
        /// Maps a generated container back to its data item; a null container gives null.
        /// </summary>
        private static object GetItemViewModelFromItemContainer(ItemsControl itemsControl, UIElement itemContainer)
        {
            return itemContainer != null 
                ? itemsControl.ItemContainerGenerator.ItemFromContainer(itemContainer) 
                : null;
        }

        /// <summary>
        /// Walks up the visual tree to find the items container for a point inside the <see cref="ItemsControl"/>
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="position"></param>
        /// <returns>The current items container</returns>
        public static UIElement GetItemContainerFromPointInItemsControl(ItemsControl itemsControl, Point position)
        {
            if (itemsControl == null)
            {
                throw new ArgumentNullException(nameof (itemsControl));
            }

            var hitElement = itemsControl.InputHitTest(position) as UIElement;
            while (hitElement != null)
            {
                // When the mouse is not over any items no visuals defining a container will be found which reaches the 
                // root visual of the tree. When reaching the item control itself all children are checked. When stepping
                // over those to another item control the parent is not returned as a container in any case.
                if (Equals(hitElement, itemsControl)) 
                {
                    return null;
                }

                // Explicitly don't check containment directly since containers might by recursive (e.g. tree view items)
                // From the docs: When you have a hierarchical ItemsControl ... doing a translation with reference to the ancestor 
                // ItemsControl might not always give you the expected ItemsControl.
                if (itemsControl.ItemContainerGenerator.ItemFromContainer(hitElement) != DependencyProperty.UnsetValue)
                {
                    return hitElement;
                }

                // The climb also ends with null when a parent isn't a UIElement.
                hitElement = VisualTreeHelper.GetParent(hitElement) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Tells which half of the item under the pointer it is over, and needs an item container
        /// there. A vertical stack compares Y with half the container's ActualHeight, other layouts
        /// compare X with half its ActualWidth. For example, in a row 40 high, Y = 15 gives true
        /// and Y = 25 gives false.
        /// </summary>
        public static bool IsPointInTopOrLeftHalf(ItemsControl itemsControl, DragEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof (e));
            }
            
            var itemContainer = GetItemContainerFromPointInItemsControl(itemsControl, e.GetPosition(itemsControl));
            var posInItemContainer = e.GetPosition(itemContainer);
            var itemContainerElement = (FrameworkElement)itemContainer;
            if (IsItemControlOrientationHorizontal(itemsControl))
            {
                return posInItemContainer.Y < itemContainerElement.ActualHeight / 2;
            }

            return posInItemContainer.X < itemContainerElement.ActualWidth / 2;
        }

        /// <summary>
        /// Returns true when items are stacked top to bottom. A StackPanel found by FindChild
        /// decides first, then a WrapPanel. With neither, a TabControl gives false and any other
        /// control gives true.
        /// </summary>
        public static bool IsItemControlOrientationHorizontal(ItemsControl itemsControl)
        {
            var stackPanel = itemsControl.FindChild<StackPanel>();
            if (stackPanel != null)
            {
                return stackPanel.Orientation != Orientation.Horizontal;
            }
            
            var wrapPanel = itemsControl.FindChild<WrapPanel>();
            if (wrapPanel != null)
            {
                return wrapPanel.Orientation != Orientation.Horizontal;
            }

            return !(itemsControl is TabControl);
        }

        /// <summary>
        /// True once the pointer has moved the system minimum drag distance on either axis. For
        /// example, with a minimum of 4, a move 3 right and 5 down qualifies.
        /// </summary>
        public bool IsDragMovement(Point position)
        {
            return Math.Abs(position.X - _mousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                   Math.Abs(position.Y - _mousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }

        /// <summary>
        /// Each adorner is removed from its layer and its field is set to null, so a repeated call
        /// does nothing.
        /// </summary>
        private void RemoveAdorners()
        {
            if (_dragAdorner != null)
            {
                _dragAdorner.Remove();
                _dragAdorner = null;
            }
            if (_insertAdorner != null)
            {
                _insertAdorner.Remove();
                _insertAdorner = null;
            }
        }
    }
}
