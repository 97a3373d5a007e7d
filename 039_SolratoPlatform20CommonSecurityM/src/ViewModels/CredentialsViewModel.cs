using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.PasswordView;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using System;
using System.Linq;
using System.Security;

namespace Solrato.Platform20.Common.SecurityManagement.ViewModels
{
    /// <summary>
    /// Provides the user credentials of the current user and OK button state.
    /// </summary>
    public class CredentialsViewModel : PropertyChangedNotifier, IEnterPasswordViewModel
    {
        private readonly ICredentialsChangedCallback _credentialsCallback;
        private bool _userNameInputEnabled;
        private string _userName = "";
        /// <summary>
        /// Starts with an empty secure string rather than null, so the first Password set can be
        /// compared without a null check.
        /// </summary>
        private SecureString _password = SecureStringTranslator.StringToSecureString("");
        private string _domainName = "";

        public CredentialsViewModel(string userName, bool userNameInputEnabled, ICredentialsChangedCallback credentialsCallback)
        {
            // Set before the callback field is assigned, since setting UserName below calls the
            // callback and needs it.
            UserNameInputEnabled = userNameInputEnabled;
            _credentialsCallback = credentialsCallback;
            UserName = userName;
        }

        /// <summary>
        /// The DomainName of the current <see cref="Password"/> from the current <see cref="UserName"/>.
        /// </summary>
        public string DomainName
        {
            get { return _domainName; }
            set
            {
                // Ordinal equality stops repeat notifications and callbacks when the value has not
                // changed.
                if (_domainName.Equals(value, StringComparison.Ordinal))
                {
                    return;
                }

                _domainName = value;
                RaisePropertyChanged(() => DomainName);

                _credentialsCallback.OnDomainChanged(_domainName);
            }
        }

        /// <summary>
        /// The UserName of the current <see cref="Password"/>.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (_userName.Equals(value, StringComparison.Ordinal))
                {
                    return;
                }

                _userName = value;
                // DomainName is updated before UserName's own notification, so listeners see the
                // new domain first. "CORP\\jdoe" gives "CORP"; a name with no backslash falls back
                // to the current session's domain.
                DomainName = _userName.Contains('\\') ? _userName.Substring(0, _userName.IndexOf('\\')) : Environment.UserDomainName;
                RaisePropertyChanged(() => UserName);

                _credentialsCallback.OnUserNameChanged(_userName);
            }
        }

        /// <summary>
        /// Password for the current <see cref="UserName"/>.
        /// </summary>
        public SecureString Password
        {
            get { return _password; }
            set
            {
                // Values are compared by content, so a new SecureString holding the same
                // characters does not trigger the callback; both values are compared in
                // unmanaged memory that is cleared afterwards.
                if (SecureStringEquality.AreEqual(_password, value))
                {
                    return;
                }

                _password = value;
                _credentialsCallback.OnPasswordChanged(_password);
            }
        }

        public bool UserNameInputEnabled
        {
            get
            {
                return _userNameInputEnabled;
            }

            set
            {
                _userNameInputEnabled = value;
                RaisePropertyChanged(() => UserNameInputEnabled);
            }
        }
    }
}
