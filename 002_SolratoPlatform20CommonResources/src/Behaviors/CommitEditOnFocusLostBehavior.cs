/*
 * Writes a TextBox's bound Text back to its source when the box loses focus. The write happens
 * only if a binding exists and the box is editable and enabled.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public class CommitEditOnFocusLostBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            // Guards against attachment without an associated object.
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus += OnLostFocus;
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus -= OnLostFocus;
            }

            base.OnDetaching();
        }

        private static void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);

            // Read-only or disabled boxes are skipped, so nothing is written to the source from
            // them.
            if (bindingExpression != null && !textBox.IsReadOnly && textBox.IsEnabled)
                bindingExpression.UpdateSource();
        }
    }
}
