/*
 * Clears keyboard focus each time the attached MenuItem's submenu closes. The handler is removed
 * on detach, so the MenuItem does not keep calling into a detached behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class MenuItemUnfocusOnCloseBehaviour : Behavior<MenuItem>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (AssociatedObject != null)
      {
        AssociatedObject.SubmenuClosed += SubmenuClosed;
      }
    }

    private void SubmenuClosed(object sender, RoutedEventArgs e)
    {
      Keyboard.ClearFocus();
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject != null)
      {
        AssociatedObject.SubmenuClosed -= SubmenuClosed;
      }
      base.OnDetaching();
    }
  }
}
