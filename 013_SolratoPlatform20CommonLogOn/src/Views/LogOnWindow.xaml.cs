using System.Windows;
using System.Windows.Controls;
using Solrato.Platform20.Common.LogOn.ViewModels;
using Solrato.Platform20.Common.Resources.Components.PasswordView;

namespace Solrato.Platform20.Common.LogOn.Views
{
    /// <summary>
    /// Written for this build: the log-on window the view model focuses and closes, showing the view
    /// model's selected view (sign-in, database or licence details) and its credentials prompt.
    /// </summary>
    public partial class LogOnWindow : Window
    {
        public LogOnWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A password cannot be bound: each password box hands its SecureString to the view model it
        /// shows.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            switch (passwordBox.DataContext)
            {
                case IEnterPasswordViewModel viewModel:
                    viewModel.Password = passwordBox.SecurePassword;
                    break;
                case DatabaseTestConnectionCredentialsViewModel credentials:
                    credentials.Password = passwordBox.SecurePassword;
                    break;
            }
        }
    }
}
