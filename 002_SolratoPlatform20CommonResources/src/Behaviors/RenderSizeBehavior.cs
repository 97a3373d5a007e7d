/*
 * Copies the attached element's new size into ActualRenderSize on every SizeChanged, which makes
 * the rendered size available as a bindable dependency property. Before the first SizeChanged, the
 * value is the default Size of 0 by 0.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class RenderSizeBehavior : Behavior<FrameworkElement>
  {
    public static readonly DependencyProperty ActualRenderSizeProperty =
    DependencyProperty.Register(
      nameof(ActualRenderSize),
      typeof(Size),
      typeof(RenderSizeBehavior));

    public Size ActualRenderSize
    {
      get { return (Size) GetValue(ActualRenderSizeProperty); }
      set { SetValue(ActualRenderSizeProperty, value); }
    }

    /// <summary>
    /// Despite its name, this handler only records e.NewSize.
    /// </summary>
    private void AquireFocus(object sender, SizeChangedEventArgs e)
    {
      ActualRenderSize = e.NewSize;
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      if (AssociatedObject != null)
      {
        AssociatedObject.SizeChanged += AquireFocus;
      }
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject != null)
      {
        AssociatedObject.SizeChanged -= AquireFocus;
      }
      base.OnDetaching();
    }

  }
}
