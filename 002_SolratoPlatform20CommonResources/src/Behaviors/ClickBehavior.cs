/*
 * Turns a press and release of the same mouse button on an element into a click on the element's
 * data context, if that context implements IClickable. MouseButtonDown records the button and
 * start point, MouseMove adds up the distance moved, and MouseButtonUp decides whether the gesture
 * still counts as a click and then resets that shared state. A drag leave or loss of mouse capture
 * cancels a pending click. Inside a popup that does not stay open, the click is raised at mouse
 * down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public sealed class ClickBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.Register("Enabled", typeof(bool), typeof(ClickBehavior));

        /// <summary>
        /// Limit on the summed path length, in the units of GetPosition. Every move segment is
        /// added, so moving back and forth counts too.
        /// </summary>
        private const double MaxMovementBeforeClickIsNotRelevant = 1000;

        private Point _lastPoint;
        /// <summary>
        /// Reset to zero only by MouseButtonUp, not by MouseButtonDown.
        /// </summary>
        private double _movementSinceMouseDown;
        /// <summary>
        /// Button pressed at mouse down. The release must report the same ChangedButton to count as
        /// a click.
        /// </summary>
        private MouseButton _button;

        private bool _isClickStarted;

        public bool Enabled
        {
            get => (bool) GetValue(EnabledProperty);
            set => SetValue(EnabledProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.MouseDown += MouseButtonDown;
            AssociatedObject.MouseUp += MouseButtonUp;
            AssociatedObject.MouseMove += MouseMove;
            AssociatedObject.LostMouseCapture += LostMouseCapture;
            AssociatedObject.DragLeave += DraggedAway;
            AssociatedObject.LostFocus += LostFocus;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= MouseButtonDown;
            AssociatedObject.MouseUp -= MouseButtonUp;
            AssociatedObject.MouseMove -= MouseMove;
            AssociatedObject.LostMouseCapture -= LostMouseCapture;
            AssociatedObject.DragLeave -= DraggedAway;
            AssociatedObject.LostFocus -= LostFocus;

            base.OnDetaching();
        }

        private void LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void DraggedAway(object sender, DragEventArgs e)
        {
            _isClickStarted = false;
        }

        private void MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Example: left pressed and right released gives no click. Left pressed, moved in
            // three segments of 400 (1200 > 1000), then released also gives no click.
            var isNoClick = !Enabled
                || !_isClickStarted
                || _movementSinceMouseDown > MaxMovementBeforeClickIsNotRelevant
                || _button != e.ChangedButton;

            // The reset happens before the early return, so a rejected gesture does not carry its
            // state into the next one.
            _isClickStarted = false;
            _movementSinceMouseDown = 0;

            if (isNoClick)
            {
                return;
            }

            // Passes the release position relative to the element, the recorded button and the
            // modifier keys held at release.
            if (AssociatedObject.DataContext is IClickable clickable)
            {
                clickable.OnClick(e.GetPosition(AssociatedObject), _button, Keyboard.Modifiers);
            }
        }

        private void LostMouseCapture(object sender, MouseEventArgs e)
        {
            _isClickStarted = false;
            // Infinity is above the threshold, so the movement check rejects clicks until a mouse
            // up resets the counter to zero.
            _movementSinceMouseDown = double.PositiveInfinity;
        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            if (!_isClickStarted)
            {
                return;
            }

            var pointAfterMovement = e.GetPosition(AssociatedObject);
            // This is the length of each segment between successive move events, so the total is
            // path length rather than straight-line displacement.
            var movementLength = (_lastPoint - pointAfterMovement).Length;
            _movementSinceMouseDown += movementLength;
            _lastPoint = pointAfterMovement;
        }

        private void MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isClickStarted = true;
            // Start point for the first MouseMove segment.
            _lastPoint = e.GetPosition(AssociatedObject);
            _button = e.ChangedButton;

            // Behaviours are not sharable. Instead we can bind Data object of Control as source for MouseUpBehaviours (MouseUpCommand..)
            // Problem: In e.g. Popups MausUp Event is not given to parent as popup is unloaded after MouseDown event
            // This ensures click correct clicks on Popupcontent and Popup closed correctly

            var popup = GetParent<Popup>(e.Source as DependencyObject);
            // Calling MouseButtonUp with the down event makes ChangedButton equal _button, so the
            // click fires here if Enabled. Because that call clears _isClickStarted, a later real
            // mouse up is ignored.
            if (popup != null && !popup.StaysOpen)
            {
                MouseButtonUp(sender, e);
            }
        }

        /// <summary>
        /// Walks visual parents upward from obj. Where the visual chain ends, it continues along
        /// logical parents only and never goes back to the visual chain. Returns null for a null
        /// start or when no ancestor, including obj itself, is a T.
        /// </summary>
        private static T GetParent<T>(DependencyObject obj) where T : class
        {
            while (true)
            {
                if (obj is null)
                {
                    return default(T);
                }

                if (obj is T parent)
                {
                    return parent;
                }

                var visualParent = VisualTreeHelper.GetParent(obj);
                if (visualParent is null)
                {
                    while (true)
                    {
                        if (obj is null)
                        {
                            return default(T);
                        }

                        if (obj is T p)
                        {
                            return p;
                        }

                        obj = LogicalTreeHelper.GetParent(obj);
                    }
                }

                obj = visualParent;
            }
        }
    }
}
