/*
 * Tunes DataGrid editing. Typing keys start an edit, and edits are cancelled for rows whose item
 * reports IsReadOnly, or when Disabled is set. When a cell is prepared for edit, its TextBox is
 * selected and its text recorded, and Escape later puts that text back. The fields
 * _oldTextBoxContent and _editedTextBox carry that record from PreparingCellForEdit to the Escape
 * handler.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class TemplateColumnEditBehavior : Behavior<DataGrid>
  {
    /// <summary>
    /// When true, key handling is skipped and every BeginningEdit is cancelled.
    /// </summary>
    public static readonly DependencyProperty DisabledProperty =
      DependencyProperty.Register(
        nameof(Disabled),
        typeof(bool),
        typeof(TemplateColumnEditBehavior),
        new PropertyMetadata(default(bool)));

    public bool Disabled
    {
      get => (bool)GetValue(DisabledProperty);
      set => SetValue(DisabledProperty, value);
    }

    /// <summary>
    /// Holds the text captured when the cell was prepared for edit. It means something only while
    /// _editedTextBox is non-null.
    /// </summary>
    private string _oldTextBoxContent = null!;

    private TextBox? _editedTextBox;

    protected override void OnAttached()
    {
      base.OnAttached();

      if (AssociatedObject != null)
      {
        AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
        AssociatedObject.PreparingCellForEdit += OnPreparingCellForEdit;
        AssociatedObject.BeginningEdit += OnBeginningEdit;
      }
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject != null)
      {
        AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        AssociatedObject.PreparingCellForEdit -= OnPreparingCellForEdit;
        AssociatedObject.BeginningEdit -= OnBeginningEdit;
      }
      base.OnDetaching();
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (sender is not DataGrid dataGrid)
      {
        return;
      }

      if (Disabled)
      {
        return;
      }

      if (IsStartEditKey(e))
      {
        // The key is not marked handled, so it keeps routing after the edit begins.
        dataGrid.BeginEdit();
      }
      else if (e.Key == Key.Escape)
      {
        HandleEscapeKey(dataGrid);
      }
    }

    /// <summary>
    /// Ctrl+C and Ctrl+V with only Control held start no edit. Neither do the listed navigation,
    /// modifier, Return, Escape and Delete keys. Every other key returns true; for example 'A', F2
    /// or Ctrl+Shift+C, since Modifiers is then Control plus Shift rather than Control alone.
    /// </summary>
    internal static bool IsStartEditKey(KeyEventArgs e)
    {
      if (Keyboard.Modifiers == ModifierKeys.Control &&
          new[] { Key.C, Key.V }.Contains(e.Key)
         )
      {
        return false;
      }

      return !new[]
             {
               Key.Tab, Key.Up, Key.Right, Key.Left, Key.Down,
               Key.LeftCtrl, Key.RightCtrl, Key.LeftShift, Key.RightShift,
               Key.Return, Key.Escape,
               Key.Delete
             }
        .Contains(e.Key);
    }

    private void OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
    {
      if (sender is not DataGrid dataGrid)
      {
        return;
      }

      var textBox = GetCurrentTextBox(dataGrid);

      if (textBox == null)
      {
        return;
      }

      // Selecting all text lets the first typed character replace the old content.
      textBox.SelectAll();
      _oldTextBoxContent = textBox.Text;
      _editedTextBox = textBox;
    }

    private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
      // Rows whose data does not implement IRowWithIsReadOnlyProperty stay editable unless
      // Disabled is set.
      var row = e.Row.DataContext as IRowWithIsReadOnlyProperty;

      if ((row != null && row.IsReadOnly) || Disabled)
      {
        e.Cancel = true;
      }
    }

    private void HandleEscapeKey(DataGrid dataGrid)
    {
      var textBox = GetCurrentTextBox(dataGrid);

      // Text is restored only when the current cell's TextBox is the one recorded at edit
      // preparation.
      if (textBox == null || textBox != _editedTextBox)
      {
        return;
      }

      // Restores the text from the edit prepared for this text box, then forgets it.
      textBox.Text = _oldTextBoxContent;
      // Clearing both fields makes a second Escape do nothing until another cell is prepared for
      // edit.
      _oldTextBoxContent = null!;
      _editedTextBox = null;
    }

    private static TextBox? GetCurrentTextBox(DataGrid dataGrid)
    {
      var info = dataGrid.CurrentCell;
      // With no current cell, Column is null, so the search gets null and returns null.
      var dependencyObject = info.Column?.GetCellContent(info.Item);

      return FindChildOfType<TextBox>(dependencyObject);
    }

    /// <summary>
    /// Depth-first search that tests obj itself first, then each child subtree in order. It returns
    /// the first T found, or null.
    /// </summary>
    private static T? FindChildOfType<T>(DependencyObject? obj)
      where T : DependencyObject
    {
      if (obj == null)
      {
        return null;
      }

      if (obj is T expectedChild)
      {
        return expectedChild;
      }

      var children = VisualTreeHelper.GetChildrenCount(obj);

      for (var i = 0; i < children; i++)
      {
        var child = VisualTreeHelper.GetChild(obj, i);

        if (child is T typedChild)
        {
          return typedChild;
        }

        var matchingChild = FindChildOfType<T>(child);

        if (matchingChild != null)
        {
          return matchingChild;
        }
      }

      return null;
    }
  }
}
