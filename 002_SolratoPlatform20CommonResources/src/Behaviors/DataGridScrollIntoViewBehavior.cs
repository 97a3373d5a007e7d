using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// Use this behavior to scroll the DataGrid to a given object.
/// Apply a value to RowToShow with the object which should be shown on the DataGrid.
/// </summary>
public class DataGridScrollIntoViewBehavior : Behavior<DataGrid>
{
  public static readonly DependencyProperty RowToShowProperty =
    DependencyProperty.Register(name: nameof(RowToShow),
      propertyType: typeof(object), ownerType: typeof(DataGridScrollIntoViewBehavior),
      typeMetadata: new PropertyMetadata(defaultValue: null, OnRowChanged));

  public object RowToShow
  {
    get => GetValue(RowToShowProperty);
    set => SetValue(RowToShowProperty, value);
  }

  private static void OnRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    (d as DataGridScrollIntoViewBehavior)?.ScrollintoView();
  }

  private void ScrollintoView()
  {
    // A null value leaves the scroll position unchanged.
    if (RowToShow == null)
    {
      return;
    }

    // The scroll is deferred to Loaded priority so items added in the same change are laid out
    // before scrolling.
    if (this.AssociatedObject == null)
    {
      return;
    }

    this.AssociatedObject.Dispatcher.InvokeAsync(() => {
      if (this.AssociatedObject == null)
      {
        return;
      }
      this.AssociatedObject.UpdateLayout();
      this.AssociatedObject.ScrollIntoView(RowToShow);
    }, System.Windows.Threading.DispatcherPriority.Loaded);
  }
}
