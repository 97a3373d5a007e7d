using System;
using System.Windows;

namespace Solrato.Insight.Server.Config
{
    /// <summary>
    /// Interaction logic for ConfigurationWindow.xaml
    /// </summary>
    public partial class ConfigurationWindow : Window
    {
        public ConfigurationWindow(ConfigurationViewModel configurationViewModel)
        {
            // The DataContext is set before InitializeComponent so bindings resolve against the
            // view model as the XAML loads.
            DataContext = configurationViewModel ?? throw new ArgumentNullException(nameof(configurationViewModel));
            InitializeComponent();

            // The password cannot be bound: the box hands its SecureString to the view model, and
            // is cleared when the view model resets the password (on reread).
            ServicePasswordBox.PasswordChanged += (sender, e) => configurationViewModel.ServicePassword = ServicePasswordBox.SecurePassword;
            configurationViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ConfigurationViewModel.ServicePassword) && configurationViewModel.ServicePassword.Length == 0 && ServicePasswordBox.SecurePassword.Length > 0)
                {
                    ServicePasswordBox.Clear();
                }
            };
        }
    }
}
