using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This Behavior allows you to use a DelegateCommand to do the actual sorting of you DataGrid.
/// Use the binding defined in the Command  Property to assign the DelegateCommand to this property.
/// This allows you to easily manage the sorting on your own.
/// </summary>
public class DataGridSortBehaviour : Behavior<DataGrid>
{
  public static readonly DependencyProperty SortCommandProperty =
    DependencyProperty.Register(nameof(SortCommand),
      typeof(ICommand), typeof(DataGridSortBehaviour), new PropertyMetadata(null));

  /// <summary>
  /// Use this property to bind a DelegateCommand which should be called if the sorting happens.
  /// To determin how you should do the sorting please use the DataGridSortingEventArgs you get as a parameter in the bound DelegateCommand.
  /// </summary>
  public ICommand SortCommand
  {
    get => (ICommand)GetValue(SortCommandProperty);
    set => SetValue(SortCommandProperty, value);
  }

  protected override void OnAttached()
  {
    base.OnAttached();
    if (AssociatedObject != null)
    {
      // The event is not marked handled, so the grid's default sort still runs unless the command
      // sets e.Handled.
      AssociatedObject.Sorting += OnSort;
    }
  }

  protected override void OnDetaching()
  {
    if (AssociatedObject != null)
    {
      AssociatedObject.Sorting -= OnSort;
    }

    base.OnDetaching();
  }

  /// <summary>
  /// Called whenver the data grid sorts.
  /// </summary>
  private void OnSort(object sender, DataGridSortingEventArgs e)
  {
    // The sorting event args are passed both to CanExecute and to Execute.
    if (SortCommand != null && SortCommand.CanExecute(e))
    {
      SortCommand.Execute(e);
    }
  }
}
