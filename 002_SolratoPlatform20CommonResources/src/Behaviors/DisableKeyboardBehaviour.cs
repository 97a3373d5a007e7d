/*
 * Swallows key presses on the attached element while KeyboardInputEnabled is false by marking
 * PreviewKeyDown as handled. The tunneling preview runs before the element and its children see
 * KeyDown, so handlers registered without handledEventsToo never run.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This Behavior allows you to disable keyboard input for a given element.
/// </summary>
public class DisableKeyboardBehaviour : Behavior<FrameworkElement>
{
  /// <summary>
  /// Defaults to true, so attaching the behavior alone changes nothing until this is set to false.
  /// </summary>
  public static readonly DependencyProperty KeyboardInputEnabledProperty =
    DependencyProperty.Register(name: nameof(KeyboardInputEnabled),
      propertyType: typeof(bool), ownerType: typeof(DisableKeyboardBehaviour),
      typeMetadata: new PropertyMetadata(defaultValue: true));

  public bool KeyboardInputEnabled
  {
    get => (bool)GetValue(KeyboardInputEnabledProperty);
    set => SetValue(KeyboardInputEnabledProperty, value);
  }

  protected override void OnAttached()
  {
    base.OnAttached();

    AssociatedObject.PreviewKeyDown += PreviewKeyDown;
  }

  private void PreviewKeyDown(object sender, KeyEventArgs e)
  {
    if (!KeyboardInputEnabled)
    {
      e.Handled = true;
    }
  }
}
