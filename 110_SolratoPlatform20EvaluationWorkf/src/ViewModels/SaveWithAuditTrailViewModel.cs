/*
 * Dialog model for an audit-trailed save: it shows the pending audit trail entries, collects a
 * comment and the current user's password, and closes with a Save result only after that password
 * authenticates the current Windows user. The comment is copied into the shared
 * SaveWithAuditTrailModel only on that successful path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.Workflow.Models;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public class SaveWithAuditTrailViewModel : DialogViewModelBase
    {
        private readonly IDialogService _dialogService;
        private readonly SaveWithAuditTrailModel _saveWithAuditTrailModel;
        private string _comment;
        /// <summary>
        /// Starts with no characters, so CheckSelectOK keeps Save disabled until a password is
        /// entered.
        /// </summary>
        private SecureString _password = SecureStringTranslator.StringToSecureString("");

        public SaveWithAuditTrailViewModel(string caption, IDialogService dialogService, SaveWithAuditTrailModel saveWithAuditTrailModel)
            : base(caption)
        {
            _dialogService = dialogService;
            _saveWithAuditTrailModel = saveWithAuditTrailModel;

            // The commands exist before the button list is built so the Save and Cancel buttons
            // bind to them; the Comment and Password setters re-query OK's CanExecute.
            OKCommand = new DelegateCommand(SelectOK, CheckSelectOK);
            CancelCommand = new DelegateCommand(SelectCancel, CheckSelectCancel);

            // Replaces whatever buttons the collection already holds with exactly Save and Cancel.
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Save", OKCommand, false, true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", CancelCommand, true, false));

            // Wraps each model entry's Action in its own view model; an empty entry list makes
            // IsAuditTrailEmpty true.
            Entries = saveWithAuditTrailModel.AuditTrailEntries.Select(e => new AuditTrailEntryViewModel(e.Action)).ToList();
        }

        public List<AuditTrailEntryViewModel> Entries { get; }

        public bool IsAuditTrailEmpty => Entries.Count <= 0;
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                RaisePropertyChanged(() => Comment);
                // Save's enabled state depends on Comment, so it must be re-evaluated on every
                // change.
                OKCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand OKCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public SecureString Password
        {
            get { return _password; }
            set
            {
                // Compares contents rather than references, so assigning an equal password raises
                // no change notification.
                if (SecureStringEquality.AreEqual(_password, value))
                    return;

                _password = value;
                RaisePropertyChanged(() => Password);
                OKCommand.RaiseCanExecuteChanged();
            }
        }

        private void SelectOK()
        {
            var nativeFunctions = new NativeFunctionsWrapper();

            // On failed authentication the dialog stays open and nothing is written to the model.
            if (!WindowsImpersonation.AuthenticateCurrentUser(Password, nativeFunctions, _dialogService))
                return;

            // Result and DialogResult are set before OnRequestClosed so whoever handles the close
            // already sees Save.
            _saveWithAuditTrailModel.Comment = Comment;
            Result = DialogResponse.Save;
            DialogResult = true;

            OnRequestClosed();
        }

        private bool CheckSelectOK()
        {
            // Needs a non-null password with at least one character and a comment that is not null
            // or empty; for example, an empty password with comment "x" keeps Save disabled.
            return Password != null && Password.Length > 0 && !string.IsNullOrEmpty(Comment);
        }

        private void SelectCancel()
        {
            OnRequestClosed();
        }

        private bool CheckSelectCancel()
        {
            return true;
        }
    }
}
