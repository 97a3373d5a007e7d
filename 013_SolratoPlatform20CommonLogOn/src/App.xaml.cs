using System.Reflection;
using System.Windows;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.LogOn.ViewModels;
using Solrato.Platform20.Common.LogOn.Views;
using Solrato.Platform20.Common.Processes;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Common.LogOn
{
    /// <summary>
    /// Written for this build: the log-on program (Solrato.Insight.Logon.exe) that
    /// SecurityHandler.CheckExeDoubleClicked starts with the client's exe name. It shows the log-on
    /// window, which signs the user in and starts that client.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The log-on window is the main window from the start, so dialogs shown while its view
            // model is built do not end the program; closing the window does.
            var window = new LogOnWindow();
            MainWindow = window;
            ShutdownMode = ShutdownMode.OnMainWindowClose;

            // The same per-user SQL credentials and connections file the clients' sessions use; a
            // user already running Solrato software is the one who must log on.
            var credentialsMap = new PerUserCredentialsMap("sql.cred");
            using (var currentUserLock = new CurrentRunningUserLock())
            {
                window.DataContext = new LogOnViewModel(window, credentialsMap, new DatabaseAuthenticator(credentialsMap),
                    new ConnectionsConfigFileHandler(ConnectionsConfigFileHandler.ConfigFileLocation), new Resources.DialogService.DialogService(),
                    LogManager.GetLogger(this), currentUserLock.User, FirstInstance.CreateInstanceMutexFromLogon(),
                    Assembly.GetExecutingAssembly().GetName().Version);
            }

            window.Show();
        }
    }
}
