/*
 * Keeps the IsFocused property and the attached element's focus in step, in both directions.
 * Setting IsFocused from false to true calls Focus on the element. GotFocus and LostFocus write
 * the element's real focus state back, so a bound value can go false and later trigger focus
 * again.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This behavior allowes you to focus an element by changing a dependecy property IsFocused on it from
/// false to true.
/// </summary>
public class FocusElementBehavior : Behavior<FrameworkElement>
{
  public static readonly DependencyProperty IsFocusedProperty =
    DependencyProperty.Register(nameof(IsFocused),
      typeof(bool), typeof(FocusElementBehavior), new UIPropertyMetadata(false, OnIsFocused));

  public bool IsFocused
  {
    get => (bool)GetValue(IsFocusedProperty);
    set => SetValue(IsFocusedProperty, value);
  }

  protected override void OnAttached()
  {
    base.OnAttached();
    if (AssociatedObject != null)
    {
      // The property callback fires only on a change, so a value already true before attaching
      // would never focus without this check.
      if (IsFocused)
      {
        AssociatedObject.Focus();
      }

      AssociatedObject.GotFocus += OnGotFocus;
      AssociatedObject.LostFocus += OnLostFocus;
    }
  }

  protected override void OnDetaching()
  {
    if (AssociatedObject != null)
    {
      AssociatedObject.GotFocus -= OnGotFocus;
      AssociatedObject.LostFocus -= OnLostFocus;
    }

    base.OnDetaching();
  }

  private void OnGotFocus(object sender, RoutedEventArgs e)
  {
    // GotFocus bubbles from children; when a descendant takes focus, the element's own IsFocused
    // is false and that is written back.
    IsFocused = ((FrameworkElement)sender).IsFocused;
  }

  private void OnLostFocus(object sender, RoutedEventArgs e)
  {
    IsFocused = ((FrameworkElement)sender).IsFocused;
  }

  private static void OnIsFocused
    (DependencyObject sender, DependencyPropertyChangedEventArgs args)
  {
    // Only a change to true moves focus; false leaves focus where it is.
    if (!(bool)args.NewValue)
    {
      return;
    }

    // Is null when the value changes before attaching; OnAttached covers that case.
    FrameworkElement elem = ((FocusElementBehavior)sender).AssociatedObject;
    if (elem != null)
    {
      elem.Focus();
    }
  }
}
