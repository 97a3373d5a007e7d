using System;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Evaluation.ViewModels;

namespace Solrato.Platform20.Evaluation
{
    /// <summary>
    /// Starts the evaluation software: the licensed database session first, then the shell on it.
    /// A refused session (licence or database) is shown and ends the application.
    /// </summary>
    public partial class App : Application
    {
        private ISolratoSession _session;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Dialogs shown before the main window exists must not end the application.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            ILogHandler logHandler = LogManager.Instance;
            var dialogService = new DialogService();
            try
            {
                _session = Models.ShellFactory.StartSession(SolratoEcosystem.CreateDefaultEcosystem(dialogService),
                    SecurityHandler.GetDatabaseSettingsFromFileAndArgs(),
                    LicenseConfiguration.FromFileOrDefaultOnError(LicenseConfiguration.LicenseConfigFileLocation));
                base.OnStartup(e);

                var shellViewModel = Models.ShellFactory.CreateShellViewModel(_session.SessionInfo, dialogService, new ExceptionHandler(), logHandler);
                var window = new Window { DataContext = shellViewModel, Content = shellViewModel.MainViewModel };
                window.SetBinding(Window.TitleProperty, new Binding(nameof(ShellViewModel.Title)));
                // The shell answers the first close request with a query and closes through
                // CloseAction once the user has agreed.
                window.Closing += (sender, args) => args.Cancel = !shellViewModel.QueryCloseApplicationCommand.CanExecute(null);
                shellViewModel.CloseAction = window.Close;
                Current.MainWindow = window;
                Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                window.Show();
            }
            catch (Exception exception)
            {
                ExceptionManager.Instance.LogException(exception);
                dialogService.ShowException(exception);
                Current.Shutdown();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _session?.Dispose();
            base.OnExit(e);
        }
    }
}
