/*
 * Backs a signature preferences screen. When the model is available, it builds one child view
 * model for the procedure configuration and one for the evaluation configuration, and it tracks
 * the selected child through the callback interface. Apply is enabled only when there are no
 * validation or signer-coverage errors and a comment and a password are both present. Apply
 * authenticates the current user with the entered password, then, on a background task, applies
 * each child's edits, saves all configurations and clears the comment and password while a
 * progress dialog is shown. Cancel resets the children and clears the same inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.PasswordView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences
{
    public class SignaturesPreferencesViewModel : PropertyChangedNotifier, ISignaturePreferencesViewModelCallback,IEnterPasswordViewModel
    {
        #region Fields
        private readonly SignaturesPreferencesModel _signaturesPreferencesModel;
        private readonly IProgressService _progressService;
        /// <summary>
        /// Refresh replaces this object, and ApplyEditsWithProgress saves this same instance, the
        /// one the children were built from.
        /// </summary>
        private Models.ArtifactSignatures.Configuration.AllSignaturesConfigurationsModel _allSignaturesConfigurations;
        private readonly IDialogService _dialogService;
        private SecureString _password;
        private string _applyEditsCommandTooltip;
        #endregion

        public bool IsAvailable => _signaturesPreferencesModel.IsAvailable;

        /// <summary>
        /// This stays null when the model is unavailable, because the constructor returns before
        /// creating it.
        /// </summary>
        public List<SignaturePreferencesViewModel> SignatureViewModels { get; private set; }

        public SignaturePreferencesViewModel SelectedSignatureViewModel { get; set; }

        public string Comment
        {
            get => _signaturesPreferencesModel.Comment;
            set
            {
                _signaturesPreferencesModel.Comment = value;
                RaisePropertyChanged(() => Comment);
                ApplyEditsCommand?.RaiseCanExecuteChanged();
            }
        }

        public SecureString Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
                // The null-conditional call is needed because the constructor sets Password before
                // it creates ApplyEditsCommand.
                ApplyEditsCommand?.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ApplyEditsCommand { get; }
        public DelegateCommand CancelEditsCommand { get; }

        public string ApplyEditsCommandTooltip
        {
            get => _applyEditsCommandTooltip;
            set
            {
                // ApplyEditsCanExecute assigns this tooltip on every evaluation, so an equal value
                // is ignored to avoid repeated change notifications.
                if (_applyEditsCommandTooltip == value)
                {
                    return;
                }

                _applyEditsCommandTooltip = value;
                RaisePropertyChanged(() => ApplyEditsCommandTooltip);
            }
        }

        public SignaturesPreferencesViewModel(SignaturesPreferencesModel signaturesPreferencesModel, 
            IDialogService dialogService, IProgressService progressService)
        {
            _signaturesPreferencesModel = signaturesPreferencesModel;
            _dialogService = dialogService;
            _progressService = progressService;

            // When the model is unavailable, the children, commands and Password all remain null,
            // and only IsAvailable is meaningful.
            if (!signaturesPreferencesModel.IsAvailable)
            {
                return;
            }
            
            _allSignaturesConfigurations = _signaturesPreferencesModel.AllSignaturesConfigurationsModel;
            SignatureViewModels = new List<SignaturePreferencesViewModel>
            {
                new SignaturePreferencesViewModel(_allSignaturesConfigurations.ProcedureSignaturesConfigModel,
                    signaturesPreferencesModel, this),
                new SignaturePreferencesViewModel(_allSignaturesConfigurations.EvaluationSignaturesConfigModel,
                    signaturesPreferencesModel, this),
            };
            SignatureViewModels[0].IsSelected = true;
            
            Password = new SecureString();
            Password.Clear();
            ApplyEditsCommand = new DelegateCommand(ApplyEdits, ApplyEditsCanExecute);
            CancelEditsCommand = new DelegateCommand(CancelEdits, CancelEditsCanExecute);
        }

        public void Refresh()
        {
            if (!_signaturesPreferencesModel.IsAvailable)
            {
                return;
            }

            // The model context is refreshed before AllSignaturesConfigurationsModel is read, so
            // the new children are built from the refreshed configurations.
            _signaturesPreferencesModel.RefreshContext();
            _allSignaturesConfigurations = _signaturesPreferencesModel.AllSignaturesConfigurationsModel;

            // A new list instance is assigned and announced, so bindings pick up the new items.
            SignatureViewModels = new List<SignaturePreferencesViewModel>
            {
                new SignaturePreferencesViewModel(_allSignaturesConfigurations.ProcedureSignaturesConfigModel,
                    _signaturesPreferencesModel, this),
                new SignaturePreferencesViewModel(_allSignaturesConfigurations.EvaluationSignaturesConfigModel,
                    _signaturesPreferencesModel, this),
            };
            RaisePropertyChanged(() => SignatureViewModels);
            SignatureViewModels[0].IsSelected = true;
        }

        /// <summary>
        /// A child calls this back when it becomes selected; the selected child is the one whose
        /// HasErrors gates Apply.
        /// </summary>
        public void IsSelectedValueChangedToTrue(SignaturePreferencesViewModel selectedSignature)
        {
            SelectedSignatureViewModel = selectedSignature;
            RaisePropertyChanged(() => SelectedSignatureViewModel);
        }

        public void HasValidationErrorChanged()
        {
            ApplyEditsCommand?.RaiseCanExecuteChanged();
        }

        public void UserSignatureRoleChanged()
        {
            ApplyEditsCommand?.RaiseCanExecuteChanged();
        }

        private void ApplyEdits()
        {
            // Edits are saved only when authentication succeeds; after a failed check, this method
            // does nothing further.
            if (CheckPassword())
            {
                ApplyEditsWithProgress();
            }
        }

        private bool CheckPassword()
        {
            BusyMouseCursor.Show();
            return WindowsImpersonation.AuthenticateCurrentUser(this.Password, 
                new NativeFunctionsWrapper(), _dialogService);
        }

        /// <summary>
        /// The finally block closes the progress dialog whether the background work completes or
        /// throws.
        /// </summary>
        private async void ApplyEditsWithProgress()
        {
            try
            {
                _progressService.Show("Signature preferences", "Applying edited preferences settings", false);
                _progressService.UpdateIndeterminate();

                // Each child applies its edits before SaveAllConfigurations runs, so the save
                // includes them; ClearCommentAndPassword also runs on this background thread and
                // raises its notifications from there.
                await Task.Run(() =>
                {
                    SignatureViewModels.ForEach(s => { s.ApplyEdits(); });
                    _signaturesPreferencesModel.SaveAllConfigurations(_allSignaturesConfigurations);
                    ClearCommentAndPassword();
                });
            }
            finally
            {
                _progressService.Close();
            }
        }

        private void ClearCommentAndPassword()
        {
            Password = new SecureString();
            Password.Clear();
            Comment = string.Empty;
        }

        private bool ApplyEditsCanExecute()
        {
            // For example, with no validation or signer errors, a Comment of "ok" and an empty
            // Password, this yields "Please enter password.", which becomes the tooltip and
            // disables Apply.
            var commandError = GetApplyEditsCommandToolCanExecuteErrors(AtLeastOneUserMustBeAbleToSignErrors().ToList());
            ApplyEditsCommandTooltip = commandError;
            return string.IsNullOrEmpty(commandError);
        }

        /// <summary>
        /// This returns only the first failing check, in this order: the selected child's
        /// validation errors, signer coverage, the comment, then the password. An empty string
        /// means Apply can run.
        /// </summary>
        private string GetApplyEditsCommandToolCanExecuteErrors(
            IReadOnlyCollection<string> atLeastOneUserMustBeAbleToSignErrors)
        {
            if (SelectedSignatureViewModel != null && SelectedSignatureViewModel.HasErrors)
            {
                return "Signature name validation errors.";
            }
            if (atLeastOneUserMustBeAbleToSignErrors.Any())
            {
                // Several messages are joined with line breaks; for example, if each child reports
                // one message, the tooltip has two lines.
                return string.Join("\n", atLeastOneUserMustBeAbleToSignErrors);
            }
            if (string.IsNullOrEmpty(Comment))
            {
                return "Please enter a comment.";
            }
            if (Password.Length == 0)
            {
                return "Please enter password.";
            }

            return string.Empty;
        }

        private IEnumerable<string> AtLeastOneUserMustBeAbleToSignErrors()
        {
            var atLeastOneUserMustBeAbleToSignErrors = new List<string>();
            // Messages are gathered from every child, not only the selected one, so a problem in
            // an unselected configuration still blocks Apply.
            foreach (var signatureViewModel in SignatureViewModels)
            {
                atLeastOneUserMustBeAbleToSignErrors.AddRange(signatureViewModel.AtLeastOneUserMustBeAbleToSignErrors);
            }

            return atLeastOneUserMustBeAbleToSignErrors;
        }

        /// <summary>
        /// Each child discards its edits and the inputs are cleared; nothing is saved and no
        /// password check is made.
        /// </summary>
        private void CancelEdits()
        {
            SignatureViewModels.ForEach(s => { s.ResetEdits(); });
            Password = new SecureString();
            Password.Clear();
            Comment = string.Empty;
        }
        
        /// <summary>
        /// Cancel is always enabled.
        /// </summary>
        private bool CancelEditsCanExecute()
        {
            return true;
        }
    }
}
