/*
 * Re-raises every mouse-wheel preview on the attached element as a new bubbling MouseWheel event
 * that starts at the element itself. Its ancestors therefore see the wheel regardless of what the
 * content inside would do with it. StopsProgressionOfMouseEvent, true by default, decides whether
 * the original event is marked handled first.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public sealed class BubbleScrollEventBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty StopsProgressionProperty =
            DependencyProperty.Register(
            "StopsProgressionOfMouseEvent", typeof(bool), typeof(BubbleScrollEventBehavior), new PropertyMetadata(true));

        public bool StopsProgressionOfMouseEvent
        {
            get => (bool)GetValue(StopsProgressionProperty);
            set => SetValue(StopsProgressionProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += AssociatedObjectOnPreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= AssociatedObjectOnPreviewMouseWheel;
            base.OnDetaching();
        }

        private void AssociatedObjectOnPreviewMouseWheel(object sender, MouseWheelEventArgs mouseWheelEventArgs)
        {
            // Marking the preview handled stops the original wheel event from reaching ordinary
            // handlers inside the element. When false, both the original and the copy proceed.
            if (StopsProgressionOfMouseEvent)
            {
                mouseWheelEventArgs.Handled = true;
            }

            // The copy keeps the device, timestamp and delta but is raised from this element, so
            // only it and its ancestors receive it.
            var eventArg = new MouseWheelEventArgs(mouseWheelEventArgs.MouseDevice, mouseWheelEventArgs.Timestamp, mouseWheelEventArgs.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };
            AssociatedObject.RaiseEvent(eventArg);
        }
    }
}
