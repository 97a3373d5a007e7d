/*
 * Makes a FrameworkElement a drag-over target that tells its IElementDragOverViewModel DataContext
 * when a dragged IElementDraggableViewModel enters or leaves. When DragDataTemplate is set, it
 * also shows the dragged item as an adorner that follows the pointer. DragEnter stores both view
 * models in fields and may create the adorner, and DragOver moves the adorner. DragLeave and Drop
 * send DragLeave to the target, clear it and call Cleanup. The fields hold state only from
 * entering until leaving or dropping, and the later handlers rely on what DragEnter stored.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class ElementDragOverBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// When null, entering sets the Move effect and draws no preview; when set, the effect is
        /// None and this template renders the adorner.
        /// </summary>
        public static readonly DependencyProperty DragDataTemplateProperty =
            DependencyProperty.Register("DragDataTemplate", typeof(DataTemplate), typeof(ElementDragOverBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty DragDataTypeProperty =
            DependencyProperty.Register("DragDataType", typeof(Type), typeof(ElementDragOverBehavior), new PropertyMetadata(null));

        private DragAdorner _dragAdorner;
        private IElementDragOverViewModel _targetViewModel;
        private IElementDraggableViewModel _draggedViewModel;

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
                _targetViewModel = frameworkElement.DataContext as IElementDragOverViewModel;

                // Read with the same Type key the drag source used in SetData; data of any other
                // type leaves this null, and the target is not notified.
                _draggedViewModel = e.Data.GetData(DragDataType) as IElementDraggableViewModel;
                if (_draggedViewModel != null && _targetViewModel != null)
                {
                    if (DragDataTemplate is null)
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;

                        // Built once per drag; Cleanup sets it back to null, so entering again
                        // after a leave builds a new one.
                        if (_dragAdorner is null)
                        {
                            var rootWindow = Window.GetWindow(frameworkElement);
                            // The adorner layer is looked up from the window's root content rather
                            // than from this element. With no window or no content, an
                            // InvalidOperationException is thrown.
                            var rootVisual = (Visual)(rootWindow?.Content ?? throw new InvalidOperationException());
                            var adornerLayer = AdornerLayer.GetAdornerLayer(rootVisual);
                            _dragAdorner = new DragAdorner(frameworkElement, adornerLayer, _draggedViewModel, DragDataTemplate);
                            // Placed at once at the entry point, so the preview does not wait for
                            // the first DragOver to be positioned.
                            _dragAdorner.Update(e.GetPosition(frameworkElement));
                        }
                    }

                    _targetViewModel.DragEnter(_draggedViewModel);
                }
            }

            e.Handled = true;
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Moves the preview only while DragEnter's dragged item is still held, that is between
            // entering and Cleanup.
            if (_draggedViewModel != null)
            {
                var frameworkElement = (FrameworkElement)sender;
                _dragAdorner?.Update(e.GetPosition(frameworkElement));
            }

            e.Handled = true;
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            // DragLeave can also be raised when this FrameworkElement has child objects and the mouse cursor 
            // moves onto one of them. However, these should not be considered as an actual drag leave.
            // Workaround to detect these situations is a bit ugly but seems to work
            var mousePosition = e.GetPosition((UIElement)sender);
            // The list is a shared field, so it is emptied first to make only this event's hits
            // count.
            _hitResults.Clear();

            VisualTreeHelper.HitTest(sender as FrameworkElement, null, GridHitTestResultCallback, new PointHitTestParameters(mousePosition));
            if (_hitResults.Count > 0)
                return; // Bail as the drag leave was not an actual event, mouse is just moving between object boundaries

            // The target is notified only if entry recorded both view models, and it is cleared
            // afterwards so a further leave does not notify it twice.
            if (_targetViewModel != null && _draggedViewModel != null)
            {
                _targetViewModel.DragLeave(_draggedViewModel);
                _targetViewModel = null;
            }

            Cleanup();
            e.Handled = true;
        }

        /// <summary>
        /// Moves nothing itself: it only sends DragLeave to the target and tears down the preview,
        /// ending the drag state just as a real leave does.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            if (_targetViewModel != null && _draggedViewModel != null)
            {
                _targetViewModel.DragLeave(_draggedViewModel);
                _targetViewModel = null;
            }

            Cleanup();
        }

        /// <summary>
        /// Filled by GridHitTestResultCallback during the HitTest call in OnDragLeave. Returning
        /// Continue collects every visual under the point, though only whether the count is above
        /// zero is used.
        /// </summary>
        private readonly List<DependencyObject> _hitResults = new List<DependencyObject>();

        private HitTestResultBehavior GridHitTestResultCallback(HitTestResult result)
        {
            _hitResults.Add(result.VisualHit);
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Removes the adorner from its layer and forgets the dragged item; the callers clear the
        /// target view model instead.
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
