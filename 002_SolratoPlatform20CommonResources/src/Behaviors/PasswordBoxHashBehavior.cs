/*
 * Connects a PasswordBox to a view-model property through the Password binding, but never passes
 * the value through the binding itself. Each password change is written by reflection to the
 * property named in the binding path. When the bound value becomes null or an empty SecureString,
 * the box is cleared instead.
 */
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  /// <summary>
  /// The static handlers reach this instance through Interaction.GetBehaviors rather than a field.
  /// </summary>
  public class PasswordBoxHashBehavior : Behavior<PasswordBox>
  {
    public static readonly DependencyProperty PasswordProperty =
      DependencyProperty.Register(
        nameof(Password),
        typeof(SecureString),
        typeof(PasswordBoxHashBehavior),
        new PropertyMetadata(OnSourcePropertyChanged));

    public SecureString Password
    {
      get => (SecureString)GetValue(PasswordProperty);
      set => SetValue(PasswordProperty, value);
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      if (AssociatedObject != null)
      {
        AssociatedObject.PasswordChanged += OnPasswordChanged;
        // Sets the bound source property to an empty SecureString at attach time. This only takes
        // effect if the binding already resolves to a data item.
        SetBindingSourceValue(AssociatedObject, new SecureString());
      }
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject != null)
      {
        AssociatedObject.PasswordChanged -= OnPasswordChanged;
      }
      base.OnDetaching();
    }

    private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Only a null or zero-length new value continues. Any non-empty SecureString from the source
      // is ignored, so the box never shows a value pushed from the view model.
      if (e.NewValue != null && !IsEmptySecureString(e))
      {
        return;
      }

      if (d is not PasswordBoxHashBehavior behavior)
      {
        return;
      }

      if (behavior.AssociatedObject == null)
      {
        return;
      }

      // Detaching the handler around the clear stops the cleared box from raising PasswordChanged.
      // That event would write a new SecureString back to the source.
      behavior.AssociatedObject.PasswordChanged -= OnPasswordChanged;
      behavior.AssociatedObject.Password = string.Empty;
      behavior.AssociatedObject.PasswordChanged += OnPasswordChanged;
    }

    private static bool IsEmptySecureString(DependencyPropertyChangedEventArgs e)
    {
      return e.NewValue is SecureString gg && gg.Length == 0;
    }

    private static void OnPasswordChanged(object sender, RoutedEventArgs e)
    {
      SetBindingSourceValue((PasswordBox)sender, ((PasswordBox)sender).SecurePassword);
    }

    private static void SetBindingSourceValue(DependencyObject passwordBox, SecureString value)
    {
      if (passwordBox == null)
      {
        return;
      }

      // Uses the first PasswordBoxHashBehavior attached to the box. If there is none, nothing is
      // written.
      var behaviour = Interaction.GetBehaviors(passwordBox).OfType<PasswordBoxHashBehavior>().FirstOrDefault();

      if (behaviour != null)
      {
        var bindingExpression = BindingOperations.GetBindingExpression(behaviour, PasswordProperty);

        if (bindingExpression != null && bindingExpression.DataItem != null)
        {
          // The path string is passed directly to GetProperty. Only a single property name
          // resolves; a dotted or indexed path gives null, and nothing is set.
          var source = bindingExpression.DataItem.GetType()
                                        .GetProperty(bindingExpression.ParentBinding.Path.Path);
          if (source != null)
          {
            source.SetValue(bindingExpression.DataItem, value);
          }
        }
      }
    }
  }
}
