using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    /// <summary>
    /// see: http://stackoverflow.com/a/10641644
    /// </summary>
    [PermissionSetAwareType]
    public static class ScrollViewerHandleMouseWheelProperty
    {
        /// <summary>
        /// Defaults to false. Only ScrollViewer targets react; other elements just store the value.
        /// </summary>
        public static readonly DependencyProperty HandleMouseWheelProperty =
            DependencyProperty.RegisterAttached("HandleMouseWheel", typeof(bool),
            typeof(ScrollViewerHandleMouseWheelProperty), new FrameworkPropertyMetadata(false, HandleMouseWheelChanged));

        /// <summary>
        /// Sets a value indicating whether the <see cref="ScrollViewer"/> should handle the mouse wheel.
        /// </summary>
        /// <param name="target">The target <see cref="DependencyObject"/>, should be a <see cref="ScrollViewer"/>.</param>
        /// <param name="value">A value indicating whether the <see cref="ScrollViewer"/> should handle the mouse wheel.</param>
        public static void SetHandleMouseWheel(DependencyObject target, bool value)
        {
            if (target == null) throw new ArgumentNullException("target");
            target.SetValue(HandleMouseWheelProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="ScrollViewer"/> should handle the mouse wheel.
        /// </summary>
        /// <param name="target">The target <see cref="DependencyObject"/>, should be a <see cref="ScrollViewer"/>.</param>
        public static bool GetHandleMouseWheel(DependencyObject target)
        {
            if (target == null) throw new ArgumentNullException("target");
            return (bool)target.GetValue(HandleMouseWheelProperty);
        }
        private static void HandleMouseWheelChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = target as ScrollViewer;
            if (scrollViewer == null) return;
            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            // Subscribe only on a false-to-true change and unsubscribe only on true-to-false, so
            // one viewer never holds the handler twice.
            if(newValue && !oldValue)
            {
                scrollViewer.PreviewMouseWheel += scrollViewer_PreviewMouseWheel;
            }
            else if(!newValue && oldValue)
            {
                scrollViewer.PreviewMouseWheel -= scrollViewer_PreviewMouseWheel;
            }
        }
        private static void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            if ((bool)scrollViewer.GetValue(ScrollViewerHandleMouseWheelProperty.HandleMouseWheelProperty) == false) return;
            // Delta is positive when the wheel turns away from the user. One notch of 120 moves
            // the offset 120 units toward the top, in pixels or items depending on how the content
            // scrolls.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Handling the preview event stops nested controls from also scrolling on the same
            // wheel turn.
            e.Handled = true;
        }
    }
}
