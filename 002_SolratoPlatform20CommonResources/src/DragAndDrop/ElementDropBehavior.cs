/*
 * Makes a FrameworkElement a drop target that asks its IElementDropTargetViewModel DataContext
 * whether it accepts the dragged item's drag data. It shows an adorner through DragDataTemplate
 * for accepted drags or InvalidDropDataTemplate for refused ones, and it performs the drop.
 * DragEnter stores the target and dragged view models and decides validity once. DragOver keeps
 * the adorner under the pointer and checks validity again for the effect. DragLeave notifies the
 * target and cleans up. Drop hands the drag data to the target and then calls Remove on the
 * dragged item. The target receives DragEnter and DragLeave only for drags it accepted on entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class ElementDropBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty DragDataTemplateProperty =
            DependencyProperty.Register("DragDataTemplate", typeof(DataTemplate), typeof(ElementDropBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty InvalidDropDataTemplateProperty =
            DependencyProperty.Register("InvalidDropDataTemplate", typeof(DataTemplate), typeof(ElementDropBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty DragDataTypeProperty =
            DependencyProperty.Register("DragDataType", typeof(Type), typeof(ElementDropBehavior), new PropertyMetadata(null));

        private DragAdorner _dragAdorner;
        private IElementDropTargetViewModel _targetViewModel;
        private IElementDraggableViewModel _draggedViewModel;

        public DataTemplate DragDataTemplate
        {
            get => (DataTemplate)GetValue(DragDataTemplateProperty);
            set => SetValue(DragDataTemplateProperty, value);
        }

        public DataTemplate InvalidDropDataTemplate
        {
            get => (DataTemplate)GetValue(InvalidDropDataTemplateProperty);
            set => SetValue(InvalidDropDataTemplateProperty, value);
        }

        public Type DragDataType
        {
            get => (Type)GetValue(DragDataTypeProperty);
            set => SetValue(DragDataTypeProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.AllowDrop = true;
            AssociatedObject.DragEnter += OnDragEnter;
            AssociatedObject.DragOver += OnDragOver;
            AssociatedObject.DragLeave += OnDragLeave;
            AssociatedObject.Drop += OnDrop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.DragEnter -= OnDragEnter;
            AssociatedObject.DragOver -= OnDragOver;
            AssociatedObject.DragLeave -= OnDragLeave;
            AssociatedObject.Drop -= OnDrop;
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                _targetViewModel = frameworkElement.DataContext as IElementDropTargetViewModel;

                _draggedViewModel = e.Data.GetData(DragDataType) as IElementDraggableViewModel;
                // A dragged item that is present but not a valid source stops here with no target
                // recorded, so the target gets neither DragEnter nor DragLeave, and Effects is
                // left unchanged.
                if (_draggedViewModel != null && !_draggedViewModel.IsValidDragSource())
                {
                    _targetViewModel = null;
                    e.Handled = true;
                    return;
                }

                // The target validates and receives GetDragData, not the view model itself, in
                // DragEnter, DragLeave and Drop alike.
                var element = _draggedViewModel?.GetDragData();
                if (element != null && _targetViewModel != null && _targetViewModel.IsValidDropTarget(element))
                {
                    if (DragDataTemplate is null)
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;

                        // Built only once per drag, so whichever template was chosen on the first
                        // entry keeps showing until Cleanup.
                        if (_dragAdorner is null)
                        {
                            var rootWindow = Window.GetWindow(frameworkElement);
                            var rootVisual = (Visual)(rootWindow?.Content ?? throw new InvalidOperationException());
                            var adornerLayer = AdornerLayer.GetAdornerLayer(rootVisual);
                            _dragAdorner = new DragAdorner(frameworkElement, adornerLayer, _draggedViewModel, DragDataTemplate);
                            _dragAdorner.Update(e.GetPosition(frameworkElement));
                        }
                    }

                    _targetViewModel.DragEnter(element);
                }
                else
                {
                    // Refused: the target is forgotten, so the later DragLeave does not notify it.
                    // With no InvalidDropDataTemplate, the method returns here before setting
                    // Handled.
                    e.Effects = DragDropEffects.None;
                    _targetViewModel = null;

                    if (InvalidDropDataTemplate is null)
                    {
                        return;
                    }

                    if (_dragAdorner is null)
                    {
                        var rootWindow = Window.GetWindow(frameworkElement);
                        var rootVisual = (Visual)(rootWindow?.Content ?? throw new InvalidOperationException());
                        var adornerLayer = AdornerLayer.GetAdornerLayer(rootVisual);
                        // The refusal preview renders the dragged view model with the invalid
                        // template. If no item of DragDataType was found, its content is null.
                        _dragAdorner = new DragAdorner(frameworkElement, adornerLayer, _draggedViewModel, InvalidDropDataTemplate);
                        _dragAdorner.Update(e.GetPosition(frameworkElement));
                    }
                }
            }

            e.Handled = true;
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            var dropTarget = frameworkElement?.DataContext as IElementDropTargetViewModel;

            // Read fresh from this event's data rather than from the fields set on entry, so
            // validity is checked again on every DragOver.
            var draggedViewModel = e.Data.GetData(DragDataType) as IElementDraggableViewModel;

            // The preview follows the pointer whichever template built it, as long as entry found
            // a dragged item.
            if (_draggedViewModel != null && frameworkElement != null)
            {
                _dragAdorner?.Update(e.GetPosition(frameworkElement));
            }

            if (draggedViewModel is null || !draggedViewModel.IsValidDragSource())
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            // Only None is written here; when the target accepts, Effects is not changed by this
            // handler.
            if (dropTarget is null || !dropTarget.IsValidDropTarget(draggedViewModel.GetDragData()))
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            if (_targetViewModel != null && _draggedViewModel != null)
            {
                // Sends the drag data, the same object DragEnter sent, so the target sees matching
                // enter and leave arguments.
                _targetViewModel.DragLeave(_draggedViewModel.GetDragData());
                _targetViewModel = null;
            }

            Cleanup();
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (_draggedViewModel != null)
            {
                // The target is read from AssociatedObject.DataContext at drop time rather than
                // from the field set on entry, and IsValidDropTarget is not consulted here.
                var target = AssociatedObject.DataContext as IElementDropTargetViewModel;
                if (target != null)
                {
                    target.Drop(_draggedViewModel.GetDragData());
                    // Drop runs before Remove, so the target already holds the data when the
                    // source removes its item.
                    _draggedViewModel.Remove();
                }
            }

            Cleanup();
            e.Handled = true;
        }

        /// <summary>
        /// Clears the adorner and the dragged item only; _targetViewModel is cleared by the
        /// handlers that notify it.
        /// </summary>
        private void Cleanup()
        {
            if (_dragAdorner != null)
            {
                _dragAdorner.Remove();
                _dragAdorner = null;
            }

            _draggedViewModel = null;
        }
    }
}
