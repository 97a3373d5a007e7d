/*
 * Backs the form for creating, testing, saving and deleting database connection entries. The
 * constructor loads the stored entries and preselects one, and selecting an entry copies its
 * server, database, alias and authentication type into the editable properties. Editing those
 * properties clears the tested state and recomputes which actions are enabled.
 * TryTestNewConnection opens a credentials dialog that calls back into ConnectTest or
 * CancelConnectTest. ConnectTest checks the Windows account, then tries the database under
 * impersonation. Only a tested connection with a non-empty alias can be saved through the
 * connections config handler, after which the list is reloaded and the saved entry reselected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.PasswordView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;


namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    /// <summary>
    /// Database details view model.
    /// </summary>
    public class DatabaseDetailsViewModel : ValidatingViewModel, IDatabaseTestConnectionCallback
    {
        #region Member variables

        /// <summary>
        /// The selected connection string.
        /// </summary>
        private DatabaseConnectionSettings _selectedConnection = null;

        /// <summary>
        /// Callback used to show password dialog.
        /// </summary>
        private readonly IDatabaseDetailsCallback _callback;

        /// <summary>
        /// Connections config handler.
        /// </summary>
        private readonly IConnectionsConfigHandler _connectionsConfigHandler;

        /// <summary>
        /// Credentials map.
        /// </summary>
        private readonly ICredentialsMap _databaseCredentialMap;

        /// <summary>
        /// The database authenticator.
        /// </summary>
        private readonly IDatabaseAuthenticator _databaseAuthenticator;

        /// <summary>
        /// The dialog service.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The connections.
        /// </summary>
        private List<DatabaseConnectionSettings> _connections;

        /// <summary>
        /// The connection alias.
        /// </summary>
        private string _connectionAlias;

        /// <summary>
        /// The server name.
        /// </summary>
        private string _serverName;

        /// <summary>
        /// The database name.
        /// </summary>
        private string _databaseName;

        /// <summary>
        /// The connection is ok.
        /// </summary>
        private static bool _connectionIsOk = false;

        /// <summary>
        /// The enable connection test.
        /// </summary>
        private bool _enableConnectionTest = false;

        /// <summary>
        /// The remove enabled.
        /// </summary>
        private static bool _removeEnabled = false;

        /// <summary>
        /// The new connection ready.
        /// </summary>
        private bool _newConnectionReady = false;

        /// <summary>
        /// The error message.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Holds the SQL credentials.
        /// </summary>
        private DatabaseTestConnectionCredentialsViewModel _databaseTestConnectionCredentialsViewModel;
        #endregion

        #region Events

        /// <summary>
        /// Raised by Close once the user has not cancelled, including after an optional save.
        /// </summary>
        public event EventHandler DatabaseDetailsClosedEvent;

        #endregion

        #region Properties

        public DelegateCommand CloseDatabaseDetailsCommand { get; set; }

        public DelegateCommand TestConnectionCommand { get; set; }

        public DelegateCommand SaveConnectionCommand { get; set; }

        public DelegateCommand ClearCommand { get; set; }

        public DelegateCommand DeleteConnectionCommand { get; set; }

        /// <summary>
        /// Any real change clears the tested and removable state. Testing is enabled only while
        /// both server and database names are non-empty. An unchanged value returns before any of
        /// this, so flags are left alone.
        /// </summary>
        public string ServerName
        {
            get
            {
                return _serverName;
            }

            set
            {
                if (_serverName == value)
                {
                    return;
                }

                _serverName = value;
                // Setting ConnectionIsOk to false also sets ErrorMessage to "Connection not
                // tested" whenever the flag was true.
                ConnectionIsOk = RemoveEnabled = false;
                EnableConnectionTest = !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(DatabaseName);

                RaisePropertyChanged(() => ServerName);
            }
        }

        /// <summary>
        /// Mirrors ServerName: a change invalidates the last test and allows testing only when both
        /// names are non-empty.
        /// </summary>
        public string DatabaseName
        {
            get
            {
                return _databaseName;
            }

            set
            {
                if (_databaseName == value)
                {
                    return;
                }

                _databaseName = value;
                ConnectionIsOk = RemoveEnabled = false;
                EnableConnectionTest = !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(ServerName);

                RaisePropertyChanged(() => DatabaseName);
            }
        }

        public bool EnableConnectionTest
        {
            get
            {
                return _enableConnectionTest;
            }

            set
            {
                if (_enableConnectionTest == value)
                {
                    return;
                }

                _enableConnectionTest = value;

                RaisePropertyChanged(() => EnableConnectionTest);
            }
        }

        /// <summary>
        /// The backing field is static, so the flag is shared by every instance of this view model.
        /// </summary>
        public bool RemoveEnabled
        {
            get
            {
                return _removeEnabled;
            }

            set
            {
                if (_removeEnabled == value)
                {
                    return;
                }

                _removeEnabled = value;

                RaisePropertyChanged(() => RemoveEnabled);
            }
        }

        /// <summary>
        /// The backing field is static, so a test result is visible to every instance. Moving to
        /// false always rewrites ErrorMessage, but only when the stored value actually changes.
        /// </summary>
        public bool ConnectionIsOk
        {
            get
            {
                return _connectionIsOk;
            }

            set
            {
                if (_connectionIsOk == value)
                {
                    return;
                }

                _connectionIsOk = value;

                if (!value)
                {
                    ErrorMessage = "Connection not tested";
                }

                RaisePropertyChanged(() => ConnectionIsOk);
            }
        }

        public List<DatabaseConnectionSettings> Connections
        {
            get
            {
                return _connections;
            }

            set
            {
                if (_connections == value)
                {
                    return;
                }

                _connections = value;
                RaisePropertyChanged(() => Connections);
            }
        }

        /// <summary>
        /// Returns early only when the current selection is non-null and equal to the new value.
        /// Otherwise the alias is copied first, and the remaining fields are copied only if the
        /// entry has a connection string.
        /// </summary>
        public DatabaseConnectionSettings SelectedConnection
        {
            get
            {
                return _selectedConnection;
            }

            set
            {
                if (_selectedConnection != null && _selectedConnection.Equals(value))
                {
                    return;
                }

                _selectedConnection = value;

                // Going through the ConnectionAlias setter clears RemoveEnabled and recomputes
                // NewConnectionReady.
                ConnectionAlias = _selectedConnection.Alias;

                if (_selectedConnection.ConnectionString == null)
                {
                    // With no connection string, the server, database and enable flags keep their
                    // previous values and no SelectedConnection change is raised.
                    return;
                }

                // This copies fields through their setters, which reset ConnectionIsOk and
                // RemoveEnabled. The dialog only informs the user; the method carries on
                // regardless.
                if (!ExtractDbInfoFromConnectionString())
                {
                    _dialogService.ShowMessageBoxInfo(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Configuration file is corrupt.{0}" + "Please contact service.",
                            Environment.NewLine));
                }

                // These must come after the copy, because the ServerName, DatabaseName and
                // ConnectionAlias setters have just cleared RemoveEnabled.
                EnableConnectionTest = true;
                RemoveEnabled = true;

                RaisePropertyChanged(() => SelectedConnection);
            }
        }

        /// <summary>
        /// Editing the alias disables removal. A new entry counts as ready only when the alias is
        /// non-empty and the current fields have passed a test.
        /// </summary>
        public string ConnectionAlias
        {
            get
            {
                return _connectionAlias;
            }

            set
            {
                if (_connectionAlias == value)
                {
                    return;
                }

                _connectionAlias = value;
                RemoveEnabled = false;

                NewConnectionReady = !string.IsNullOrEmpty(value) && ConnectionIsOk;
                RaisePropertyChanged(() => ConnectionAlias);
            }
        }

        /// <summary>
        /// Filled from the selected entry or reset by Clear. It is used when building the settings
        /// that are tested and saved.
        /// </summary>
        private DatabaseAuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// The stored value is the requested value ANDed with a non-empty alias. Example: assigning
        /// true while ConnectionAlias is "" stores false. The early return compares against the
        /// stored value, not the computed one.
        /// </summary>
        public bool NewConnectionReady
        {
            get
            {
                return _newConnectionReady;
            }

            set
            {
                if (_newConnectionReady == value)
                {
                    return;
                }

                _newConnectionReady = value && !string.IsNullOrEmpty(ConnectionAlias);

                RaisePropertyChanged(() => NewConnectionReady);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }

            set
            {
                if (_errorMessage == value)
                {
                    return;
                }

                _errorMessage = value;

                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor wires the commands, then copies the stored entries into a mutable list
        /// so the placeholder can be added without touching the handler.
        /// </summary>
        public DatabaseDetailsViewModel(IDatabaseDetailsCallback callback, IConnectionsConfigHandler connectionsConfigHandler, ICredentialsMap databaseCredentialMap, IDatabaseAuthenticator databaseAuthenicator, IDialogService dialogService)
        {
            _callback = callback;
            _connectionsConfigHandler = connectionsConfigHandler;
            _databaseCredentialMap = databaseCredentialMap;
            _databaseAuthenticator = databaseAuthenicator;
            _dialogService = dialogService;

            CloseDatabaseDetailsCommand = new DelegateCommand(Close);
            TestConnectionCommand = new DelegateCommand(TryTestNewConnection);
            SaveConnectionCommand = new DelegateCommand(SaveNewConnection);
            DeleteConnectionCommand = new DelegateCommand(DeleteConnection);
            ClearCommand = new DelegateCommand(Clear);

            _connections = connectionsConfigHandler.AllSettings.ToList();

            if (_connections.Count > 0)
            {
                // The preferred entry is the alias saved in the application settings under
                // "SelectedConnectionName", matched case-sensitively. If it is empty or not found,
                // the first entry is used.
                var selectedConnectionSetting = Properties.Settings.Default["SelectedConnectionName"].ToString();

                DatabaseConnectionSettings selectedConnection = null;

                if (!string.IsNullOrEmpty(selectedConnectionSetting))
                {
                    selectedConnection = _connections.FirstOrDefault(c => c.Alias.Equals(selectedConnectionSetting, StringComparison.Ordinal));
                }

                SelectedConnection = selectedConnection ?? _connections[0];
            }
            else
            {
                // With no stored entries, a placeholder entry is selected so the form always has a
                // selection to edit.
                _connections.Add(CreateEmptyConnectionSettings());
                SelectedConnection = _connections[0];
            }

            // Selecting an entry can leave these flags set, so they are cleared here.
            ConnectionIsOk = NewConnectionReady = false;
            // Set explicitly because the ConnectionIsOk setter writes this message only when the
            // flag changes. The flag is static and may already be false.
            ErrorMessage = "Connection not tested";
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Warns only when a tested, unsaved entry exists. Cancel is both the default and the
        /// cancel button, and it keeps the view open. Yes attempts a save, which still returns
        /// quietly if the alias is empty. No discards the entry. All paths except Cancel raise the
        /// closed event.
        /// </summary>
        private void Close()
        {
            if (NewConnectionReady)
            {
                var userChoice = _dialogService.ShowMessageBox("The database connection is not saved yet. Do you want to save it before returning to the previous view?",
                    new[]
                    {
                        new DialogCommandButtonViewModel("Yes", DialogResponse.Yes, isDefault: false, isCancel: false),
                        new DialogCommandButtonViewModel("No", DialogResponse.No, isDefault: false, isCancel: false),
                        new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, isDefault: true, isCancel: true)
                    },
                    DialogImage.Warning);

                if (userChoice == DialogResponse.Cancel)
                {
                    return;
                }

                if (userChoice == DialogResponse.Yes)
                {
                    SaveNewConnection();
                }
            }

            DatabaseDetailsClosedEvent?.Invoke(
                this, // event sender
                EventArgs.Empty
            );
        }

        /// <summary>
        /// Shows the connect dialog.
        /// </summary>
        private void TryTestNewConnection()
        {
            // SQL fields are requested only when the selected entry uses SQL authentication, and
            // the domain is always shown. Passing this instance lets the dialog's commands call
            // ConnectTest and CancelConnectTest.
            _databaseTestConnectionCredentialsViewModel = new DatabaseTestConnectionCredentialsViewModel(this, "Enter credentials for " + DatabaseName, SelectedConnection.AuthenticationType == DatabaseAuthenticationType.SqlAuthentication, true);
            _callback.ShowPasswordDialog(_databaseTestConnectionCredentialsViewModel);
        }

        /// <summary>
        /// Builds Windows and optional SQL credentials from the dialog, checks the Windows account,
        /// then asks the database authenticator under impersonation. The flag is cleared before the
        /// message is set, so a setter-written "Connection not tested" is replaced by "Connection
        /// failed".
        /// </summary>
        private bool TestNewConnection()
        {
            BusyMouseCursor.Show();

            ConnectionIsOk = false;
            ErrorMessage = "Connection failed";

            // Index just past the first backslash, or 0 when there is none. Example: "CORP\alice"
            // gives 5, length 10, so shortUser is "alice"; "alice" gives 0 and is used whole.
            var shortUserName =
                _databaseTestConnectionCredentialsViewModel.UserName.IndexOf('\\') + 1;

            var strLenght = _databaseTestConnectionCredentialsViewModel.UserName.Length;

            var shortUser = shortUserName == 0 ? _databaseTestConnectionCredentialsViewModel.UserName : _databaseTestConnectionCredentialsViewModel.UserName.Substring(shortUserName, strLenght - shortUserName);
            var domainName = _databaseTestConnectionCredentialsViewModel.DomainNameNotFormated;

            var useSqlCredentials = _databaseTestConnectionCredentialsViewModel.SqlCredentialsRequired;
            var userCredentials = new UserCredentials(domainName + "\\" + shortUser, _databaseTestConnectionCredentialsViewModel.Password);
            // Without SQL authentication, the Windows credentials are also passed as the database
            // credentials.
            var sqlCredentials = useSqlCredentials
                                ? new UserCredentials(_databaseTestConnectionCredentialsViewModel.SqlUserName, _databaseTestConnectionCredentialsViewModel.SqlPasswordViewModel.Password)
                                : userCredentials;

            var newConnection = new DatabaseConnectionSettings(ConnectionAlias, ServerName, DatabaseName, "System.Data.SqlClient", AuthenticationType);

            // If logged in with a different user, we have to authenticate if first.
            if (!WindowsImpersonation.AuthenticateUser(
                domainName,
                shortUser,
                _databaseTestConnectionCredentialsViewModel.Password,
                new NativeFunctionsWrapper(),
                _dialogService))
            {
                // A rejected Windows account ends the test here, leaving ConnectionIsOk false and
                // ErrorMessage "Connection failed" with no extra dialog from this method.
                return false;
            }

            // The database attempt runs while impersonating the entered Windows account.
            var result = WindowsImpersonation.RunImpersonated(() =>
                                                              {
                                                                  return _databaseAuthenticator.AttemptAuthentication(newConnection, sqlCredentials);
                                                              },
                                                              userCredentials,
                                                              new NativeFunctionsWrapper(),
                                                              _dialogService);

            if (result.IsSuccess)
            {
                if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(DatabaseName))
                {
                    return false;
                }

                ConnectionIsOk = true;

                // Ready only if no stored entry equals the tested settings, so re-testing an
                // existing entry does not prompt for a save. The alias must also be non-empty.
                NewConnectionReady = Connections.FirstOrDefault(c => c.Equals(newConnection)) == null;

                if (useSqlCredentials)
                {
                    // The SQL credentials are remembered against the Windows account that was used
                    // for the test.
                    _databaseCredentialMap.AddMapping(userCredentials, sqlCredentials);
                }
            }
            else
            {
                // Remove any map, it was not successful.
                if (useSqlCredentials && _databaseCredentialMap.MappingExists(userCredentials))
                {
                    // A failed attempt drops any stored SQL mapping for this Windows account.
                    _databaseCredentialMap.RemoveMapping(userCredentials);
                }

                ConnectionIsOk = false;
                ErrorMessage = "Connection failed";

                // The authenticator's error text is appended below the short failure message.
                _dialogService.ShowMessageBoxError(ErrorMessage + Environment.NewLine + Environment.NewLine + result.Error.Message);
            }

            return result.IsSuccess;
        }

        /// <summary>
        /// Saves only a tested entry with a non-empty trimmed alias. After AddOrUpdate, the list is
        /// reloaded from the handler and the saved entry is reselected by equality, falling back to
        /// the first entry.
        /// </summary>
        private void SaveNewConnection()
        {
            // Trimming goes through the setter, which clears RemoveEnabled and can recompute
            // NewConnectionReady.
            ConnectionAlias = ConnectionAlias.TrimStart().TrimEnd();

            if (!ConnectionIsOk || string.IsNullOrEmpty(ConnectionAlias))
            {
                return;
            }

            var newConnection = new DatabaseConnectionSettings(ConnectionAlias, ServerName, DatabaseName, "System.Data.SqlClient", AuthenticationType);

            _connectionsConfigHandler.AddOrUpdate(newConnection);

            Connections = _connectionsConfigHandler.AllSettings.ToList();

            if (Connections.Count > 0)
            {
                SelectedConnection = Connections.FirstOrDefault(c => c.Equals(newConnection)) ?? Connections[0];
            }

            NewConnectionReady = false;
        }

        /// <summary>
        /// Asks before removing by alias, then clears the form and reloads the list. If nothing is
        /// left, a placeholder is added so the first entry can always be selected.
        /// </summary>
        private void DeleteConnection()
        {
            if (SelectedConnection == null)
            {
                return;
            }

            var response = _dialogService.ShowMessageBoxYesNo(
                string.Format(
                    CultureInfo.CurrentCulture,
                    "Are you sure you want to remove the database connection {0}?",
                    SelectedConnection.Alias));

            if (response != DialogResponse.Yes)
            {
                return;
            }

            _connectionsConfigHandler.Remove(SelectedConnection.Alias);
            Clear();

            Connections = _connectionsConfigHandler.AllSettings.ToList();

            if (Connections.Count <= 0)
            {
                Connections.Add(CreateEmptyConnectionSettings());
            }

            SelectedConnection = Connections.First();
        }

        /// <summary>
        /// The placeholder uses the alias "New database connection", empty server and database
        /// names, and Windows authentication.
        /// </summary>
        private static DatabaseConnectionSettings CreateEmptyConnectionSettings()
        {
            return new DatabaseConnectionSettings("New database connection", string.Empty, string.Empty, "System.Data.SqlClient", DatabaseAuthenticationType.WindowsAuthentication);
        }

        /// <summary>
        /// The setters reset most flags, but only when a value actually changes. The explicit
        /// RemoveEnabled and ConnectionIsOk assignments cover fields that were already empty.
        /// </summary>
        private void Clear()
        {
            ServerName = string.Empty;
            DatabaseName = string.Empty;
            ConnectionAlias = string.Empty;
            AuthenticationType = DatabaseAuthenticationType.WindowsAuthentication;
            RemoveEnabled = false;
            ConnectionIsOk = false;
        }

        /// <summary>
        /// Reads the selected entry's ServerName, Alias and DatabaseName properties rather than
        /// parsing a string. It returns false if any value read back is null.
        /// </summary>
        private bool ExtractDbInfoFromConnectionString()
        {
            ServerName = SelectedConnection.ServerName;
            ConnectionAlias = SelectedConnection.Alias;
            DatabaseName = SelectedConnection.DatabaseName;
            AuthenticationType = SelectedConnection.AuthenticationType;

            return ServerName != null && ConnectionAlias != null && DatabaseName != null;
        }

        /// <summary>
        /// Invoked by the credentials dialog's Connect command. The dialog is hidden only on
        /// success, so a failed attempt leaves it open for another try.
        /// </summary>
        public void ConnectTest()
        {
            if (TestNewConnection())
            {
                _callback.HidePasswordDialog();
                _databaseTestConnectionCredentialsViewModel = null;
            }
        }

        /// <summary>
        /// Invoked by the dialog's Cancel command. It closes the dialog without changing the tested
        /// state.
        /// </summary>
        public void CancelConnectTest()
        {
            _callback.HidePasswordDialog();
            _databaseTestConnectionCredentialsViewModel = null;
        }
        #endregion
    }
}
