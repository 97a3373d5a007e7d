/*
 * Clears the TextBox's undo stack each time one of its bindings writes to its source, so Undo
 * cannot step back past a committed value. SourceUpdated is raised only for bindings with
 * NotifyOnSourceUpdated set.
 */
using System;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class TextBoxClearUndoStackOnSourceUpdatedBehavior : Behavior<TextBox>
  {
    protected override void OnAttached()
    {
      if (AssociatedObject == null)
      {
        return;
      }

      base.OnAttached();

      AssociatedObject.SourceUpdated += AssociatedObject_SourceUpdated;
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject == null)
      {
        return;
      }

      AssociatedObject.SourceUpdated -= AssociatedObject_SourceUpdated;
      base.OnDetaching();
    }

    private static void AssociatedObject_SourceUpdated(object sender, EventArgs e)
    {
      if (sender is not TextBox textBox)
      {
        return;
      }

      // Turning undo off discards the recorded undo history. Turning it back on starts an empty
      // stack.
      textBox.IsUndoEnabled = false;
      textBox.IsUndoEnabled = true;
    }
  }
}
