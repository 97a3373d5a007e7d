/*
 * Scrolls the attached ScrollViewer by the mouse wheel itself and marks the event handled, so
 * ancestor scroll viewers do not scroll as well.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class ScrollViewerAssistBehavior : Behavior<ScrollViewer>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (AssociatedObject != null)
      {
        AssociatedObject.PreviewMouseWheel += ListViewScrollViewer_PreviewMouseWheel;
      }
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject != null)
      {
        AssociatedObject.PreviewMouseWheel -= ListViewScrollViewer_PreviewMouseWheel;
      }
      base.OnDetaching();
    }

    private void ListViewScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      var srollViewer = (ScrollViewer)sender;
      // Subtracts the raw Delta. For example, one notch up (Delta 120) moves VerticalOffset back
      // by 120 offset units.
      srollViewer.ScrollToVerticalOffset(srollViewer.VerticalOffset - e.Delta);
      // Kill scroll event for parents scrollViewers
      e.Handled = true;
    }
  }
}
