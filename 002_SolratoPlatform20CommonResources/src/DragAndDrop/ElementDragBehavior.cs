/*
 * Lets a FrameworkElement act as a drag source and also vets drags that pass over it. A
 * left-button press records the owning Window and the press point in that window's coordinates.
 * The first later move that covers the system minimum drag distance starts a move-only drag,
 * carrying the DataContext under the DragDataType key. That happens only if the DataContext is of
 * that type and is an IElementDraggableViewModel that reports itself a valid source. Releasing the
 * button cancels the pending press. During DragOver the behavior refuses the drag unless the
 * dragged data is a valid source and the element's DataContext is a drop target that accepts it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using Solrato.Platform20.Common.Extensions;
using System.Windows.Input;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class ElementDragBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty DragDataTypeProperty =
            DependencyProperty.Register("DragDataType", typeof(Type), typeof(ElementDragBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Set by the preview press and cleared on release or when a drag is attempted, so one
        /// press starts at most one drag.
        /// </summary>
        private bool _isMouseClicked;
        /// <summary>
        /// Press origin in _parentWindow coordinates; moves are measured against the same window so
        /// the distances compare like with like.
        /// </summary>
        private Point _mousePosition;
        private Window _parentWindow;

        public Type DragDataType
        {
            get => (Type)GetValue(DragDataTypeProperty);
            set => SetValue(DragDataTypeProperty, value);
        }
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.AllowDrop = true;
            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            AssociatedObject.DragOver += OnDragOver;
            AssociatedObject.MouseLeftButtonDown += MouseleftButtonDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove -= OnPreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            AssociatedObject.DragOver -= OnDragOver;
            AssociatedObject.MouseLeftButtonDown -= MouseleftButtonDown;
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isMouseClicked = true;
            var originalSource = e.OriginalSource as Visual;
            // The window is kept so that later move positions use the same coordinate space as the
            // press.
            _parentWindow = originalSource.FindAncestor<Window>();
            _mousePosition = e.GetPosition(_parentWindow);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!_isMouseClicked || !IsDragMovement(e.GetPosition(_parentWindow)))
                return;

            // Cleared before the checks below, so a move that fails them does not retry on every
            // later move of the same press.
            _isMouseClicked = false;

            var frameworkElement = sender as FrameworkElement;
            var dataContext = frameworkElement?.DataContext;
            if (dataContext is null)
                return;

            if (!DragDataType.IsInstanceOfType(dataContext))
                return;

            var dragTarget = dataContext as IElementDraggableViewModel;
            if (dragTarget is null || !dragTarget.IsValidDragSource())
                return;

            var data = new DataObject();
            // The Type key used here is the key that OnDragOver and the drop-side behaviors pass
            // to GetData to read the DataContext back.
            data.SetData(DragDataType, dataContext);
            // DoDragDrop runs the drag loop and returns only when the drag is dropped or
            // cancelled.
            DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Move);
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseClicked = false;
        }

        private bool IsDragMovement(Point position)
        {
            // Either axis alone reaching its system threshold counts. Example: with a threshold of
            // 4 on both axes, a move from (100,100) to (103,104) is a drag because Y changed by 4,
            // while (103,103) is not.
            return Math.Abs(position.X - _mousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                   Math.Abs(position.Y - _mousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }

        /// <summary>
        /// Writes None and Handled only when refusing. For an accepted drag the event args are left
        /// as they arrived.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            var dropTarget = frameworkElement?.DataContext as IElementDropTargetViewModel;

            var draggedViewModel = e.Data.GetData(DragDataType) as IElementDraggableViewModel;
            // The dragged object is read back with the same DragDataType key, so data stored under
            // any other key counts as no data.
            if (draggedViewModel is null || !draggedViewModel.IsValidDragSource())
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            if (dropTarget is null || !dropTarget.IsValidDropTarget(draggedViewModel.GetDragData()))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Runs on the bubbling press, after the preview handler has already set _isMouseClicked
        /// and stored the origin.
        /// </summary>
        private void MouseleftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // At press time the position equals the stored origin, so a press alone starts no
            // drag; OnPreviewMouseMove starts it once the pointer has moved.
            if (_isMouseClicked && IsDragMovement(e.GetPosition(_parentWindow)))
            {
                var frameworkElement = sender as FrameworkElement;
                var dataContext = frameworkElement?.DataContext;
                if (dataContext is null)
                    return;

                if (!DragDataType.IsInstanceOfType(dataContext))
                    return;

                var dragTarget = dataContext as IElementDraggableViewModel;
                if (dragTarget is null || !dragTarget.IsValidDragSource())
                    return;

                var data = new DataObject();
                data.SetData(DragDataType, dataContext);
                DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Move);
                _isMouseClicked = false;
            }
        }
    }
}
