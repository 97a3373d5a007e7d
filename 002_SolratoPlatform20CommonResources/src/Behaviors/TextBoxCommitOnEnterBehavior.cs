/*
 * On Return, moves keyboard focus to the next element and straight back to the TextBox. The brief
 * focus loss lets a binding that updates on lost focus write the text, while the user stays in the
 * box.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class TextBoxCommitOnEnterBehavior : Behavior<TextBox>
  {
    protected override void OnAttached()
    {
      if (AssociatedObject == null)
      {
        return;
      }
      base.OnAttached();

      AssociatedObject.KeyDown += AssociatedObject_KeyDown;
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject == null)
      {
        return;
      }

      AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
      base.OnDetaching();
    }

    private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
    {
      if (sender is not TextBox TextBox)
      {
        return;
      }

      if (e.Key == Key.Return)
      {
        // If no next element can take focus, focus stays put, and the binding may not update.
        TextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        TextBox.Focus();
      }
    }
  }
}
