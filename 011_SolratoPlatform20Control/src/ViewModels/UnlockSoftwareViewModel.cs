/*
 * Backs a lock screen that asks the current Windows user for their password and unlocks the
 * software through the injected lock control when that password authenticates. Every show or hide
 * replaces the credentials view model with a fresh one, so a typed password does not survive the
 * screen closing. The credentials view model calls back into this class on changes, which
 * re-queries whether UnlockCommand may run.
 */
using System;
using System.Security;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using Solrato.Platform20.Common.SecurityManagement.ViewModels;

namespace Solrato.Platform20.Control.ViewModels
{
    internal class UnlockSoftwareViewModel : PropertyChangedNotifier, ICredentialsChangedCallback
    {
        private readonly IDialogService _dialogService;
        private readonly ILockUnlockControl _lockControl;
        private bool _visible;

        public DelegateCommand CloseSoftwareCommand { get; }

        public DelegateCommand UnlockCommand { get; }

        public DelegateCommand HideViewCommand { get; }

        public CredentialsViewModel CredentialsViewModel { get; private set; }

        public string Application { get; }
        public bool Visible
        {
            get => _visible;

            set
            {
                if (_visible == value) return;
                _visible = value;

                // Runs on each real change, both when showing and when hiding.
                ClearPassword();

                RaisePropertyChanged(() => Visible);
            }
        }

        /// <summary>
        /// Overwrites the old password, then swaps in a new CredentialsViewModel for the current
        /// Windows user with this class as its callback; the notification makes the view bind to
        /// the new instance.
        /// </summary>
        private void ClearPassword()
        {
            CredentialsViewModel.Password = SecureStringTranslator.StringToSecureString("");

            CredentialsViewModel = new CredentialsViewModel(Environment.UserName, false, this);

            RaisePropertyChanged(() => CredentialsViewModel);
        }

        public UnlockSoftwareViewModel(string applicationName, IDialogService dialogService,
            ILockUnlockControl lockControl)
        {
            _dialogService = dialogService;
            _lockControl = lockControl;

            // Closes the application's main window if one exists; otherwise does nothing.
            CloseSoftwareCommand = new DelegateCommand(() => { System.Windows.Application.Current?.MainWindow?.Close(); });
            UnlockCommand = new DelegateCommand(AttemptUnlock, () => { return CanAttemptUnlock; });
            HideViewCommand = new DelegateCommand(Hide);
            CredentialsViewModel = new CredentialsViewModel(Environment.UserName, false, this);

            Application = applicationName;
        }

        public void Show()
        {
            Visible = true;
        }

        public void Hide()
        {
            Visible = false;
        }

        /// <summary>
        /// Authenticates the current Windows user with the entered password; only on success is the
        /// lock control unlocked, and nothing else happens here otherwise.
        /// </summary>
        private void AttemptUnlock()
        {
            var wrapper = new NativeFunctionsWrapper();

            if (WindowsImpersonation.AuthenticateCurrentUser(CredentialsViewModel.Password, wrapper, _dialogService))
            {
                _lockControl.Unlock();
            }
        }

        /// <summary>
        /// Only a non-empty password enables unlocking; user name and domain are not part of the
        /// check.
        /// </summary>
        private bool CanAttemptUnlock => CredentialsViewModel.Password != null && CredentialsViewModel.Password.Length > 0;

        public void OnPasswordChanged(SecureString password)
        {
            UnlockCommand.RaiseCanExecuteChanged();
        }

        public void OnUserNameChanged(string username)
        {
            UnlockCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The domain does not affect CanAttemptUnlock, so there is nothing to re-query here.
        /// </summary>
        public void OnDomainChanged(string domain)
        {
        }
    }
}
