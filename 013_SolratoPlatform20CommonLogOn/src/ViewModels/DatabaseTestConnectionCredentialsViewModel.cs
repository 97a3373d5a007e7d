/*
 * Backs the credentials dialog used to test a database connection. It collects a Windows user name
 * and password, derives the domain from the user name, and optionally gathers SQL Server
 * credentials through a nested SqlPasswordViewModel. Every input change re-evaluates whether
 * Connect is enabled. Connect and Cancel are forwarded to the callback passed to the constructor,
 * and the nested password model reports its changes back through Update.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows.Input;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.PasswordView;
using Solrato.Platform20.Common.ViewModels;


namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public class DatabaseTestConnectionCredentialsViewModel : ValidatingViewModel, ISqlPasswordChanged
    {
        #region Member variables

        /// <summary>
        /// The user name.
        /// </summary>
        private string _userName;

        /// <summary>
        /// The password.
        /// </summary>
        private SecureString _password;

        /// <summary>
        /// The domain name
        /// </summary>
        private string _domainName;

        /// <summary>
        /// The name of the SQL user.
        /// </summary>
        private string _sqlUserName;

        #endregion

        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// The getter returns display text prefixed with "Domain: ", while the setter and its
        /// equality check work on the raw domain value.
        /// </summary>
        public string DomainName
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "Domain: {0}", _domainName);
            }

            set
            {
                if (_domainName == value)
                {
                    return;
                }

                _domainName = value;
                
                RaisePropertyChanged(() =>DomainName);
            }
        }

        /// <summary>
        /// Raw domain without the display prefix, which the owning view model uses to build the
        /// Windows account.
        /// </summary>
        public string DomainNameNotFormated
        {
            get
            {
                return _domainName;
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            
            set
            {
                if (_userName == value)
                {
                    return;
                }

                _userName = value;

                // Example: "CORP\alice" sets the domain to "CORP". A name without a backslash uses
                // the current Windows user's domain.
                DomainName = _userName.Contains('\\') ? _userName.Substring(0, _userName.IndexOf('\\')) : Environment.UserDomainName;

                ConnectCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// No equality check, so every assignment re-evaluates Connect.
        /// </summary>
        public SecureString Password
        {
            get 
            { 
                return _password;
            }

            set
            {
                _password = value;

                ConnectCommand.RaiseCanExecuteChanged();
            }
        }

        public string SqlUserName
        {
            get
            {
                return _sqlUserName;
            }

            set
            {
                _sqlUserName = value;

                ConnectCommand.RaiseCanExecuteChanged();
            }
        }

        public bool SqlCredentialsRequired { get; }

        public bool ShowDomain { get; }

        public string ConnectButtonText
        {
            get
            {
                // The longer caption signals that a successful test also stores the SQL
                // credentials.
                return SqlCredentialsRequired ? "Connect and save SQL credentials" : "Connect";
            }
        }

        #endregion

        #region Commands

        public DelegateCommand ConnectCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        #endregion

        public SqlPasswordViewModel SqlPasswordViewModel { get; }

        #region Constructor

        public DatabaseTestConnectionCredentialsViewModel(IDatabaseTestConnectionCallback callback, string title, bool sqlCredentialsRequired, bool showDomain)
        {
            // Set before the null check so the raw domain is always populated, even when the
            // constructor returns early.
            _domainName = Environment.UserDomainName;
 
            if (callback == null)
            {
                // Without a callback, the title, flags, SQL password model and both commands stay
                // unset.
                return;
            }

            Title = title;

            SqlCredentialsRequired = sqlCredentialsRequired;

            if (sqlCredentialsRequired)
            {
                // Created only for SQL authentication. CheckSelectOK reads it only in that case,
                // because its condition short-circuits.
                SqlPasswordViewModel = new SqlPasswordViewModel(this);
            }

            ShowDomain = showDomain;

            ConnectCommand = new DelegateCommand(callback.ConnectTest, CheckSelectOK);
            CancelCommand = new DelegateCommand(callback.CancelConnectTest);

            // This must follow the creation of ConnectCommand, because the SqlUserName setter
            // calls RaiseCanExecuteChanged on it.
            SqlUserName = "";
            
        }

        /// <summary>
        /// Connect needs a user name and a non-empty password. With SQL credentials required, it
        /// also needs a SQL user name and a non-empty SQL password.
        /// </summary>
        private bool CheckSelectOK()
        {
            return !string.IsNullOrEmpty(UserName) && Password != null && Password.Length > 0 && (!SqlCredentialsRequired || (!string.IsNullOrEmpty(SqlUserName) && SqlPasswordViewModel.CheckIfOK()));
        }

        #endregion
        /// <summary>
        /// Called by SqlPasswordViewModel when the SQL password changes, so Connect can be
        /// re-enabled or disabled.
        /// </summary>
        public void Update()
        {
            ConnectCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Holds the SQL password typed in the password view and reports each change to its owner.
    /// </summary>
    public class SqlPasswordViewModel : PropertyChangedNotifier, IEnterPasswordViewModel
    {
        private readonly ISqlPasswordChanged _callback;

        private SecureString _password;

        public SecureString Password
        {
            get => _password;
            set
            {
                _password = value;
                // Every assignment notifies the owner, which re-checks whether Connect is allowed.
                _callback.Update();
            }
        }

        public SqlPasswordViewModel(ISqlPasswordChanged callback)
        {
            _callback = callback;
        }

        public bool CheckIfOK()
        {
            return Password != null && Password.Length > 0;
        }
    }
}
