/*
 * Keeps a ScrollViewer's scroll position in two attached offset properties that bind two-way by
 * default. Each scroll after loading stores the current offsets. On Loaded, the viewer scrolls
 * back to the stored values, so a bound source that keeps them restores the position when the view
 * is created again.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public sealed class ScrollViewerRetainOffsetBehavior : Behavior<ScrollViewer>
  {
    /// <summary>
    /// This is registered as attached so the value is set and bound on the ScrollViewer itself, not
    /// on the behavior. The default is 0.0.
    /// </summary>
    public static readonly DependencyProperty RetainedVerticalOffsetProperty = DependencyProperty.RegisterAttached(
      "RetainedVerticalOffset",
      typeof(double),
      typeof(ScrollViewerRetainOffsetBehavior),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

	  public static readonly DependencyProperty RetainedHorizontalOffsetProperty = DependencyProperty.RegisterAttached(
		  "RetainedHorizontalOffset",
		  typeof(double),
		  typeof(ScrollViewerRetainOffsetBehavior),
		  new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public static double GetRetainedVerticalOffset(DependencyObject element) => (double) element.GetValue(RetainedVerticalOffsetProperty);

    public static void SetRetainedVerticalOffset(DependencyObject obj, double value) => obj.SetValue(RetainedVerticalOffsetProperty, value);

	  public static double GetRetainedHorizontalOffset(DependencyObject obj) => (double) obj.GetValue(RetainedHorizontalOffsetProperty);

	  public static void SetRetainedHorizontalOffset(DependencyObject obj, double value) => obj.SetValue(RetainedHorizontalOffsetProperty, value);

	  protected override void OnAttached()
    {
      AssociatedObject.Loaded += OnLoaded;
      AssociatedObject.ScrollChanged += OnScrollChanged;
      base.OnAttached();
    }

    protected override void OnDetaching()
    {
      AssociatedObject.ScrollChanged -= OnScrollChanged;
      AssociatedObject.Loaded -= OnLoaded;
      base.OnDetaching();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      var verticalOffset = GetRetainedVerticalOffset(AssociatedObject);
      // The scroll requests are applied in layout. The ScrollChanged that follows then stores the
      // offsets the viewer actually reached.
      AssociatedObject.ScrollToVerticalOffset(verticalOffset);
      var horizontalOffset = GetRetainedHorizontalOffset(AssociatedObject);
      AssociatedObject.ScrollToHorizontalOffset(horizontalOffset);
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      // Scroll events before loading would overwrite the retained values with the initial offset 0
      // before OnLoaded could restore them.
      if (!AssociatedObject.IsLoaded)
      {
        return;
      }

	    SetRetainedVerticalOffset(AssociatedObject, AssociatedObject.VerticalOffset);
	    SetRetainedHorizontalOffset(AssociatedObject, AssociatedObject.HorizontalOffset);
    }
  }
}
