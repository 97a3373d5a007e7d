/*
 * On Escape, undoes every step on the TextBox's undo stack and then makes the box read-only.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class TextBoxUndoOnEscapeKeyDownBehavior : Behavior<TextBox>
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

    private static void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
    {
      if (sender is not TextBox textBox || e.Key != Key.Escape)
      {
        return;
      }

      // Undo returns false once nothing is left to undo. For example, three recorded edits give
      // three true results and then a false. When TextBoxClearUndoStackOnSourceUpdatedBehavior is
      // also attached, this returns the text to the last value written to the source.
      while (textBox.Undo())
      {
        // do nothing in here
      }
      
      // Nothing in this class sets IsReadOnly back to false.
      textBox.IsReadOnly = true;
    }
  }
}
