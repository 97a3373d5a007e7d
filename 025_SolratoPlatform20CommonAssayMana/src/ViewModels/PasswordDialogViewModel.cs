/*
 * Asks for the current user's password and accepts it only when it authenticates as the current
 * Windows user. It uses a SecureString, and Save stays disabled while the password is empty. Save
 * closes the dialog with Yes only after a successful check, and Cancel always closes it with No.
 */
using System.Linq.Expressions;
using System.Security;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class PasswordDialogViewModel : DialogViewModelBase
    {
        private readonly IDialogService _dialogService;
        private SecureString _password;

        public PasswordDialogViewModel(IDialogService dialogService, string caption) : base(caption)
        {
            _dialogService = dialogService;

            // The commands must exist before Password is assigned, because the Password setter
            // calls OkCommand.RaiseCanExecuteChanged.
            OkCommand = new DelegateCommand(SelectOk, CheckSelectOk);
            CancelCommand = new DelegateCommand(SelectCancel, CheckSelectCancel);

            Password = new SecureString();
            Password.Clear();

            // This replaces any buttons from the base class with exactly Save and Cancel.
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Save", OkCommand, false, true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", CancelCommand, true, false));
        }

        public DelegateCommand OkCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public string Comment { get; set; }

        /// <summary>
        /// Each assignment re-evaluates Save's enabled state. The value must not be null, because
        /// CheckSelectOk reads its Length.
        /// </summary>
        public SecureString Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private void SelectOk()
        {
            // On a failed check the dialog stays open with no result set, so the user can try
            // again.
            if (!CheckPassword()) return;

            Result = DialogResponse.Yes;
            DialogResult = true;
            OnRequestClosed();
        }

        private bool CheckPassword()
        {
            BusyMouseCursor.Show();
            return WindowsImpersonation.AuthenticateCurrentUser(Password, new NativeFunctionsWrapper(), _dialogService);
        }

        private bool CheckSelectOk()
        {
            // Only checks that something was entered. Whether it is correct is checked in
            // CheckPassword when Save runs.
            return Password.Length > 0;
        }

        private void SelectCancel()
        {
            // Unlike SelectOk, this leaves DialogResult unset.
            Result = DialogResponse.No;
            OnRequestClosed();
        }

        private bool CheckSelectCancel()
        {
            return true;
        }
    }
}
