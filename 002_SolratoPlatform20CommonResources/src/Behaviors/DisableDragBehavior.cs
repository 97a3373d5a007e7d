using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This behavior prevents dragging an object.
/// Useful for textboxes, which make up weird ghosts when dragged otherwise.
/// </summary>
public class DisableDragBehavior : Behavior<UIElement>
{
  protected override void OnAttached()
  {
    base.OnAttached();
    if (AssociatedObject != null)
    {
      DataObject.AddCopyingHandler(AssociatedObject, NoDragging);
    }
  }

  protected override void OnDetaching()
  {
    if (AssociatedObject != null)
    {
      DataObject.RemoveCopyingHandler(AssociatedObject, NoDragging);
    }

    base.OnDetaching();
  }

  /// <summary>
  /// Event handler which cancels the drag command.
  /// </summary>
  private static void NoDragging(object sender, DataObjectCopyingEventArgs e)
  {
    // Only drag copies are cancelled; Ctrl+C and other clipboard copies still work.
    if (e.IsDragDrop)
    {
      e.CancelCommand();
    }
  }
}
