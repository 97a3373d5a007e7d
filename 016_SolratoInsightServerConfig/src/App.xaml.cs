/*
 * Starts the WPF configuration tool. It builds the view model from the two configuration file
 * paths beside the executable and creates the main window around it. It then uses a named mutex to
 * stop a second copy from running, shows the window, and routes unhandled exceptions to a dialog
 * that can gather log files. The window and view model are built before the instance check, so a
 * second copy also reads the configuration before it asks to shut down.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ErrorReport;
using Solrato.Platform20.Common.Resources.DialogService;

namespace Solrato.Insight.Server.Config
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private DialogService _dialogService;
        private ConfigurationViewModel _configurationViewmodel;
        /// <summary>
        /// Kept in a static field so the mutex object stays referenced, and its initial ownership
        /// held, for the life of the process.
        /// </summary>
        private static Mutex _mutex = null;

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string serverConfigurationFilePath = Path.Combine(exeFolder, "configuration.json");
                string pluginConfigurationFilePath = Path.Combine(exeFolder, "Protocols", "Http", "http_configuration.json");
                
                _dialogService = new DialogService();
                _configurationViewmodel = new ConfigurationViewModel(_dialogService, serverConfigurationFilePath, pluginConfigurationFilePath);
                Current.MainWindow = new ConfigurationWindow(_configurationViewmodel);

               
                // The assembly name is also the mutex name, so copies of the same executable
                // compete for one named lock.
                string appName = Assembly.GetExecutingAssembly().GetName().Name;

                // the mutex ensures only one instance of this application can run on the machine
                _mutex = new Mutex(true, appName, out var createdNew);

                // prohibit running two instances of this application, the second instance will shut down the application
                if (!createdNew)
                {
                    _dialogService.ShowMessageBoxInfo($"One instance of [{appName}] already run. Only one instance is allowed, this instance will be closed.");
                    Current.Shutdown();
                }
            }
            finally
            {
                // Set in finally so that, whether or not startup threw, the application ends when
                // the main window closes.
                Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            }

            Current.MainWindow?.Show();


            // Both handlers are attached only after the window is shown, so exceptions thrown by
            // the constructors above are not routed to them.
            Current.DispatcherUnhandledException += Exception;

            AppDomain.CurrentDomain.UnhandledException += Ex;
        }

        /// <summary>
        /// Runs for exceptions on any thread. The event has no Handled flag, so the dialog is shown
        /// but the exception is not stopped here.
        /// </summary>
        private void Ex(object sender, UnhandledExceptionEventArgs e)
        {
            _dialogService?.ShowException((Exception)e.ExceptionObject, new LogfileGetter(true, ConfigurationViewModel.GetLogFileNames()), true);
        }
        private void Exception(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            _dialogService?.ShowException(e.Exception, new LogfileGetter(true, ConfigurationViewModel.GetLogFileNames()), true);
            // Marking UI-thread exceptions handled keeps the dispatcher running, so the window
            // stays open after the dialog.
            e.Handled = true;
        }
    }
}
