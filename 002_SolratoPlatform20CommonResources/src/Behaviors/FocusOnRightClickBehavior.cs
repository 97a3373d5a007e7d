using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This Behavior allows you to get the focus with a right click instead only return the contextmenu.
/// </summary>
public class FocusOnRightClickBehavior : Behavior<UIElement>
{
  protected override void OnAttached()
  {
    base.OnAttached();
    if (AssociatedObject != null)
    {
      // Right-click normally only opens the context menu; this also gives the element keyboard
      // focus.
      AssociatedObject.MouseRightButtonUp += AquireFocus;
    }
  }

  protected override void OnDetaching()
  {
    if (AssociatedObject != null)
    {
      AssociatedObject.MouseRightButtonUp -= AquireFocus;
    }

    base.OnDetaching();
  }

  private void AquireFocus(object sender, MouseButtonEventArgs e)
  {
    AssociatedObject.Focus();
  }
}
