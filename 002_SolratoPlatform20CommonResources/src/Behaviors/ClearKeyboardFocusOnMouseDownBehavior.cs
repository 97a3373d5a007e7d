/*
 * Clears keyboard focus whenever an unhandled mouse press bubbles up to the attached element's
 * MouseDown. Presses that a child already marked handled do not trigger it.
 */
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    using Microsoft.Xaml.Behaviors;

    public class ClearKeyboardFocusOnMouseDownBehavior : Behavior<FrameworkElement>    
    {
        protected override void OnAttached()
        {
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
            base.OnAttached();
        }

        private static void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Keyboard.ClearFocus();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
        }
    }
}
