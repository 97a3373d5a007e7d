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
        }
    }
}
