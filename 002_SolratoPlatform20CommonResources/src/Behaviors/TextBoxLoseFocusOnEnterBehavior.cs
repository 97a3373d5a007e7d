/*
 * On Return, moves keyboard focus from the TextBox to the next element in traversal order. Any
 * binding that updates on lost focus then writes its value. The key is not marked handled.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class TextBoxLoseFocusOnEnterBehavior : Behavior<TextBox>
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
      if (sender is not TextBox textBox || e.Key != Key.Return)
      {
        return;
      }

      textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
    }
  }
}
