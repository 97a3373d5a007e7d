/*
 * Code-behind for a password entry control. It shows a Caps Lock warning label while Caps Lock is
 * on and the control has keyboard focus, and it empties the password box whenever the data context
 * changes.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Components.PasswordView
{
    public partial class EnterPasswordView : UserControl
    {
        // ReSharper disable once UnusedMember.Global => Accessed through binding
        public void FocusPasswordBox()
        {
            OurPasswordBox.Focus();
        }

        public EnterPasswordView()
        {
            InitializeComponent();

            CapsLockAlertLabel.Visibility = Visibility.Hidden;

            DataContextChanged += OnContextChanged;
        }

        private void UIElement_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CapsLockAlertLabel.Visibility = Keyboard.IsKeyToggled(Key.Capital) ? Visibility.Visible : Visibility.Hidden;
        }

        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            // The check runs again on every key release, so toggling Caps Lock while typing shows
            // or hides the warning at once.
            CapsLockAlertLabel.Visibility = Keyboard.IsKeyToggled(Key.Capital) ? Visibility.Visible : Visibility.Hidden;
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            CapsLockAlertLabel.Visibility = Visibility.Hidden;
        }

        private void OnContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A new data context starts with an empty box, so no password typed for the previous
            // context carries over.
            OurPasswordBox.Clear();
        }
    }
}
