/*
 * Dialog shown before saving an evaluation, offering a draft save or a new version that is either
 * released or signed. The caption and the save button text both come from the model's save-version
 * and signing flags. The OK button stays disabled until a password and a version comment are
 * entered, and until a signature comment is entered when signing. On OK the current user is
 * authenticated with the password; only after that succeeds are the comments written back to the
 * model and the dialog closed with a Yes result. The audit trail entries are turned into view
 * models once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public class SaveWithAuditTrailViewModel : DialogViewModelBase
    {
        private readonly IDialogService _dialogService;
        private readonly SaveWithAuditTrailModel _model;

        private string _versionComment;
        private string _signatureComment;

        public List<AuditTrailEntryViewModel> Entries { get; }
        /// <summary>
        /// True when the model supplied no audit trail entries.
        /// </summary>
        public bool IsAuditTrailEmpty => Entries.Count > 0 ? false : true;

        private bool IsSaveVersion => _model.IsSaveVersion;

        private bool IsSigningEnabled => _model.IsSigningEnabled;

        public string VersionComment
        {
            get => _versionComment;
            set
            {
                _versionComment = value;
                RaisePropertyChanged(() => VersionComment);
                OKCommand.RaiseCanExecuteChanged();
            }
        }

        public string SignatureComment
        {
            get => _signatureComment;
            set
            {
                _signatureComment = value;
                RaisePropertyChanged(() => SignatureComment);
                OKCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The signature comment is only editable when a new version is being signed; for a draft
        /// it may be visible but stays read-only.
        /// </summary>
        public bool IsSignatureCommentEnabled => IsSaveVersion && IsSigningEnabled;

        public bool IsSignatureCommentVisible => IsSigningEnabled;

        public DelegateCommand OKCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public SaveWithAuditTrailViewModel(
            IDialogService dialogService,
            SaveWithAuditTrailModel model)
            : base(GetCaption(model))
        {
            _dialogService = dialogService;
            _model = model;
            // Starts from the model's comment through the field, so no change is raised before the
            // view binds.
            _versionComment = _model.VersionComment;

            OKCommand = new DelegateCommand(ExecuteOKCommand, CanExecuteOKCommand);
            CancelCommand = new DelegateCommand(SelectCancel, CheckSelectCancel);

            var saveButtonName = GetSaveButtonDisplayName(model);
            // Cleared first so the dialog shows just the save and Cancel buttons added here.
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel(saveButtonName, OKCommand, false, true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", CancelCommand, true, false));

            Entries = model.AuditTrailEntries.Select(e => new AuditTrailEntryViewModel(e.Action)).ToList();
        }

        private static string GetCaption(SaveWithAuditTrailModel model)
        {
            return GetSaveButtonDisplayName(model);
        }

        private static string GetSaveButtonDisplayName(SaveWithAuditTrailModel model)
        {
            // Three cases: a draft gives "Save draft", a version without signing gives "Save and
            // release new version", and a version with signing gives "Save and sign new version".
            if (!model.IsSaveVersion)
            {
                return "Save draft";
            }

            if (!model.IsSigningEnabled)
            {
                return "Save and release new version";
            }

            return "Save and sign new version";
        }

        private void ExecuteOKCommand()
        {
            // On failed authentication the dialog stays open and the model is left unchanged.
            if (!WindowsImpersonation.AuthenticateCurrentUser(Password, new NativeFunctionsWrapper(), _dialogService))
            {
                return;
            }

            _model.VersionComment = VersionComment;
            // A signature comment is stored only when a version is signed; in every other case
            // null is stored even if text was typed.
            _model.SignatureComment = IsSaveVersion && IsSigningEnabled ? SignatureComment : null;

            // Cancel never reaches this point, so callers can treat a Yes result as a confirmed
            // save with the model filled in.
            Result = DialogResponse.Yes;
            DialogResult = true;
            OnRequestClosed();
        }

        private bool CanExecuteOKCommand()
        {
            // A version comment is required even for a draft. For example, a four-character
            // password with an empty version comment keeps OK disabled.
            var isValid = Password != null && Password.Length > 0 && !string.IsNullOrEmpty(VersionComment);
            // When signing a version, a signature comment is also needed; for a draft or an
            // unsigned release it is ignored.
            if (IsSaveVersion && IsSigningEnabled)
            {
                isValid = isValid && !string.IsNullOrEmpty(SignatureComment);
            }

            return isValid;
        }

        private void SelectCancel()
        {
            // Closes without setting Result or DialogResult and without touching the model.
            OnRequestClosed();
        }

        private bool CheckSelectCancel()
        {
            return true;
        }

        /// <summary>
        /// Starts as an empty secure string rather than null, so the length check sees zero and OK
        /// is disabled until a password is typed.
        /// </summary>
        private System.Security.SecureString _password = SecureStringTranslator.StringToSecureString("");

        public System.Security.SecureString Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Equal contents are ignored so bindings that pass the same password again raise
                // no change; the comparison leaves no plain-text copy in managed memory.
                if (SecureStringEquality.AreEqual(_password, value))
                {
                    return;
                }

                _password = value;
                RaisePropertyChanged(() => Password);
                OKCommand.RaiseCanExecuteChanged();
            }
        }

    }
}
