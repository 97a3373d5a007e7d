/*
 * Keeps the attached ScrollViewer scrolled to its far right each time its horizontal extent
 * changes. The check runs on every LayoutUpdated.
 */
using System;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class ScrollViewAutoScrollRightBehavior : Behavior<ScrollViewer>
  {
    private ScrollViewer? _scrollViewer;
    /// <summary>
    /// The last extent width seen. It starts at 0, so the first layout with content scrolls right.
    /// For example, if the extent grows from 300 to 450, the viewer scrolls and 450 is stored;
    /// later layouts at 450 leave a scroll to the left alone.
    /// </summary>
    private double _width;

    protected override void OnAttached()
    {
      base.OnAttached();
      _scrollViewer = AssociatedObject;
      _scrollViewer.LayoutUpdated += OnLayoutUpdated;
    }

    private void OnLayoutUpdated(object? sender, EventArgs e)
    {
      if (_scrollViewer!.ExtentWidth != _width)
      {
        _scrollViewer.ScrollToHorizontalOffset(_scrollViewer.ExtentWidth);
        _width = _scrollViewer.ExtentWidth;
      }
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();

      if (_scrollViewer != null)
      {
        _scrollViewer.LayoutUpdated -= OnLayoutUpdated;
      }
    }
  }
}
