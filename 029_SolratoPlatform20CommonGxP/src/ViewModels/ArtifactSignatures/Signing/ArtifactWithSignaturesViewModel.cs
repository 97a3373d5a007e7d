/*
 * Drives the signing view for one artifact. It turns the model's available signature
 * configurations into one selected configuration, and into switchable choices when there are
 * review configurations. It also builds read-only detail rows with navigation commands. The user
 * picks accept or reject and enters a comment and a password. Each of these inputs requeries the
 * sign command, which is enabled only when all three are present and the comment passes
 * validation. Signing authenticates the current user, applies the signature through the model and
 * notifies the callback; when applying fails, the callback is asked to refresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class ArtifactWithSignaturesViewModel : ValidationBase
    {
        private readonly bool _isSigningEnabled;
        private readonly IDialogService _dialogService;
        private readonly IArtifactWithSignaturesViewModelCallback _artifactWithViewModelCallback;
        private readonly ISigningNavigator _navigator;
        /// <summary>
        /// This is the configuration that ApplySignature signs with; SelectedSignature holds only
        /// its Purpose, for the header and for choice matching.
        /// </summary>
        private SignatureConfigModelBase _selectedSignatureConfig;
        private string _selectedSignature;
        private readonly ArtifactWithSignaturesModel _model;
        /// <summary>
        /// Holds one choice per review configuration and is empty when the model offers only
        /// non-review configurations.
        /// </summary>
        private readonly List<SignatureChoice> _availableReviewSignaturesForUser;
        private string _comment;
        /// <summary>
        /// Null until the user presses accept or reject; true means accept and false means reject.
        /// </summary>
        private bool? _accepted;
        private readonly DelegateCommand _signCommand;
        /// <summary>
        /// Starts as an empty secure string rather than null, so the getter returns a value before
        /// the view sets one.
        /// </summary>
        private System.Security.SecureString _password = SecureStringTranslator.StringToSecureString("");

        public ArtifactWithSignaturesViewModel(
            ArtifactWithSignaturesModel model, 
            bool isSigningEnabled, 
            IDialogService dialogService, 
            IArtifactWithSignaturesViewModelCallback artifactWithViewModelCallback, 
            ISigningNavigator navigator)
        {
            _isSigningEnabled = isSigningEnabled;
            _dialogService = dialogService;
            _artifactWithViewModelCallback = artifactWithViewModelCallback;
            _navigator = navigator;
            _model = model;
            // Materialized once because it is filtered below and may also be searched with
            // SingleOrDefault.
            var allAvailableConfigs = model.AvailableConfigs().ToList();
            var reviewConfigs = allAvailableConfigs.Where(c => c is ReviewSignatureConfigModel).ToList();
            // Each choice's command selects its own configuration, and its selection test compares
            // the choice's name with SelectedSignature. Two review configurations with the same
            // Purpose would therefore both show as selected.
            _availableReviewSignaturesForUser = reviewConfigs.Select(s => new SignatureChoice(s.Purpose, new DelegateCommand(() => SetSelectedSignature(s)), t=>t?.Equals(SelectedSignature)??false)).ToList();
            // Must run after the list above is assigned, because SetSelectedSignature refreshes
            // every choice in it. With review configurations the first one is preselected.
            // Otherwise SingleOrDefault picks the only configuration, leaves null when there is
            // none, and throws InvalidOperationException when there are two or more.
            if (_availableReviewSignaturesForUser.Any()) SetSelectedSignature(reviewConfigs.FirstOrDefault());
            else SetSelectedSignature(allAvailableConfigs.SingleOrDefault());
            Details = CreateDetails();
            AcceptCommand = new DelegateCommand(() => Accept(true));
            RejectCommand = new DelegateCommand(() => Accept(false));
            _signCommand = new DelegateCommand(Sign, CanSign);
        }

        /// <summary>
        /// Keeps the configuration and its displayed Purpose in step, then has every choice
        /// re-raise IsSelected so that both the old and the new selection repaint.
        /// </summary>
        private void SetSelectedSignature(SignatureConfigModelBase signatureConfig)
        {
            _selectedSignatureConfig = signatureConfig;
            SelectedSignature = signatureConfig?.Purpose;
            _availableReviewSignaturesForUser.ForEach(s=>s.UpdateSelection());
        }

        /// <summary>
        /// Rows come out in this order: Name, Effective date (procedures only, "N/A" without a
        /// date), Description, Version for evaluations or Revision otherwise, and Path. Only
        /// evaluations get a clickable name.
        /// </summary>
        private List<ArtifactDetail> CreateDetails()
        {
            var details = new List<ArtifactDetail>();
            var openEvaluationCommand = new DelegateCommand(OpenEvaluation);
            var openEvaluationVersionHistoryCommand = new DelegateCommand(OpenEvaluationVersionHistory);
            var openProcedureRevisionHistoryCommand = new DelegateCommand(OpenProcedureRevisionHistory);
            
            details.Add(new ArtifactDetail("Name", _model.Name, _model.IsEvaluation? openEvaluationCommand: null, "Open in evaluation software"));
            if (_model.IsProcedure) details.Add(new ArtifactDetail("Effective date", _model.ProcedureEffectiveDate.HasValue? Formatter.FormatDate(_model.ProcedureEffectiveDate.Value) : "N/A"));

            details.Add(new ArtifactDetail("Description", _model.Description));
            details.Add( _model.IsEvaluation ? CreateVersionArtifactDetail(openEvaluationVersionHistoryCommand) : CreateRevisionArtifactDetail(openProcedureRevisionHistoryCommand));

            details.Add(new ArtifactDetail("Path", _model.Folder));
            
            return details;
        }

        private ArtifactDetail CreateVersionArtifactDetail(ICommand openEvaluationVersionHistoryCommand)
        {
            // A missing revision shows as an empty string.
            return new ArtifactDetail("Version", _model.Revision?.ToString() ?? "", openEvaluationVersionHistoryCommand, "Open version history");
        }

        private ArtifactDetail CreateRevisionArtifactDetail(ICommand openProcedureRevisionHistoryCommand)
        {
            // When the model's IsGxPUserOrAdminOnly flag is set, the revision row is disabled and
            // carries the tooltip; otherwise it is enabled with no tooltip.
            bool isEnabled = !_model.IsGxPUserOrAdminOnly;
            var tooltip = _model.IsGxPUserOrAdminOnly ? "Revision history is only available for GxPdevelopers" : null;
            return new ArtifactDetail("Revision", _model.Revision?.ToString() ?? "", openProcedureRevisionHistoryCommand, "Open revision history", isEnabled, tooltip);
        }

        public bool IsTestabilityMode => _model.IsTestabilityMode;

        /// <summary>
        /// Both properties are non-null only when at least two review choices exist, which keeps
        /// index 1 in range. A third or later choice has no property here.
        /// </summary>
        public SignatureChoice SignatureForUserReview1 => MultipleSignaturesAvailable ? _availableReviewSignaturesForUser[0] : null;
        public SignatureChoice SignatureForUserReview2 => MultipleSignaturesAvailable ? _availableReviewSignaturesForUser[1] : null;

        public List<ArtifactDetail> Details { get; }
        public Guid ArtifactId => _model.ArtifactId;
        public string ArtifactName => _model.Name;
        public string ArtifactType => _model.ArtifactTypeDisplayName;
        public string ModifiedDate => _model.ModifiedDate?.ToString(CultureInfo.CurrentCulture);
        public string ActiveTime => GetActiveTime();

        /// <summary>
        /// Reports only the largest non-zero component, not a total. For example, 1 day 5 hours
        /// gives "1 days", 3 hours 20 minutes gives "3 hours", and 30 seconds gives "0 minutes".
        /// Returns null when the model has no active time.
        /// </summary>
        private string GetActiveTime()
        {
            if (!_model.ActiveTime.HasValue) return null;
            var activeTime = _model.ActiveTime.Value;
            if (activeTime.Days > 0)
                return activeTime.Days + " days";
            if (activeTime.Hours > 0)
                return activeTime.Hours + " hours";
            return activeTime.Minutes + " minutes";
        }
        public string ModifiedByUserName => _model.ModifiedByUserIdentityName;
        /// <summary>
        /// Select is deferred, so every enumeration of this property creates new SignatureViewModel
        /// instances.
        /// </summary>
        public IEnumerable<SignatureViewModel> AppliedSignatures => _model.AppliedSignatures.Select(s => new SignatureViewModel(s));

        public string SignatureHeader
        {
            get
            {
                // With a single signature the purpose goes into the header; when nothing is
                // selected the text ends after "Signature for ".
                return MultipleSignaturesAvailable ? "Signature" : ("Signature for " + SelectedSignature);
            }
        }

        /// <summary>
        /// True only when signing is enabled and there is something to sign with, either a review
        /// choice or a selected configuration.
        /// </summary>
        public bool ActiveSignaturesForCurrentUser => _isSigningEnabled && (_availableReviewSignaturesForUser.Any() || _selectedSignatureConfig != null);


        public bool MultipleSignaturesAvailable => _availableReviewSignaturesForUser.Count > 1;

        public string SelectedSignature
        {
            get => _selectedSignature;
            set
            {
                _selectedSignature = value;
                RaisePropertyChanged(() => SelectedSignature);
            }
        }

        public string Comment
        {
            get => _comment;
            set
            {
                _comment = value;
                RaisePropertyChanged(() => Comment);
                // Requeried because CanSign requires a non-empty comment.
                _signCommand.RaiseCanExecuteChanged();
                ValidateComment();
            }
        }
        public ICommand AcceptCommand { get; }

        public ICommand RejectCommand { get; }

        public bool IsAccept => _accepted == true;

        public bool IsReject => _accepted == false;

        /// <summary>
        /// Both IsAccept and IsReject are raised because one decision flips the pair. The sign
        /// command is requeried because CanSign requires a decision.
        /// </summary>
        private void Accept(bool accepted)
        {
            _accepted = accepted;
            RaisePropertyChanged(() => IsAccept);
            RaisePropertyChanged(() => IsReject);
            _signCommand.RaiseCanExecuteChanged();
        }


        public System.Security.SecureString Password
        {
            get => _password;
            set
            {
                // A comparison of the contents, with no plain-text copy, skips the notification
                // and requery when the password is unchanged.
                if (SecureStringEquality.AreEqual(_password, value))
                    return;
                _password = value;
                RaisePropertyChanged(() => Password);
                _signCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsSigningAuthorized => _model.IsSigningAuthorized();

        public string AvailableConfigsAsText
        {
            get
            {
                // Produces a line for each configuration's purpose, followed by one tab-indented
                // "FullName (IdentityName)" line per authorized user.
                var text = new System.Text.StringBuilder();
                foreach (var config in _model.AvailableConfigs())
                {
                    text.AppendLine(config.Purpose);
                    foreach (var user in config.AuthorizedUsers)
                        text.AppendLine("\t" + user.FullName + " (" + user.IdentityName + ")");
                }
                return text.ToString();
            }            
        }

        public void ValidateComment()
        {
            // Removing first keeps repeated edits from stacking errors. A null comment or one of
            // up to 1000 characters is valid, while 1001 characters adds the error.
            RemoveError(() => Comment);
            if (Comment != null && Comment.Length > 1000)
                AddError(() => Comment, "Comment cannot exceed 1000 characters");
        }

        private void OpenEvaluation()
        {
            _navigator.NavigateToEvaluation(_model.ArtifactId);
        }

        private void OpenEvaluationVersionHistory()
        {
            // The Version row binds this command for every evaluation, so an evaluation without a
            // revision reaches the throw below.
            if (_model.IsEvaluation && _model.Revision.HasValue)
            {
                _navigator.NavigateToEvaluationVersionHistory(_model.ArtifactId);
                return;
            }

            throw new InvalidOperationException("Programming error.");
        }

        private void OpenProcedureRevisionHistory()
        {
            // The Revision row binds this command for every non-evaluation artifact, so it throws
            // unless that artifact is a procedure with a revision.
            if (_model.IsProcedure && _model.Revision.HasValue)
            {
                _navigator.NavigateToProcedureRevisionHistory(_model.ArtifactId);
                return;
            }

            throw new InvalidOperationException("Programming error.");
        }

        public ICommand SignCommand => _signCommand;

        private void Sign()
        {
            // The busy cursor is shown before authentication, and a failed authentication returns
            // here before anything is applied.
            BusyMouseCursor.Show();
            if (!WindowsImpersonation.AuthenticateCurrentUser(Password, new NativeFunctionsWrapper(), _dialogService))
                return;
            // Both handlers show the same message and request a refresh. This also covers the
            // InvalidOperationExceptions that ApplySignature raises itself when signing is
            // disabled or no configuration is selected.
            try 
            {
                ApplySignature();
            }
            catch (InvalidOperationException ex)
            {
                _dialogService.ShowMessageBoxError("Failed to apply signature." + Environment.NewLine + ex.Message + Environment.NewLine + "This workspace will be refreshed");
                _artifactWithViewModelCallback.Refresh();
            }
            catch (ValidationException ex)
            {
                _dialogService.ShowMessageBoxError("Failed to apply signature." + Environment.NewLine + ex.Message + Environment.NewLine + "This workspace will be refreshed");
                _artifactWithViewModelCallback.Refresh();
            }
        }
        /// <summary>
        /// Does not look at the selected configuration; ApplySignature guards that case, and Sign
        /// turns its exception into an error message.
        /// </summary>
        private bool CanSign()
        {
            return !string.IsNullOrEmpty(Comment) &&
                   _accepted != null &&
                   Password != null && Password.Length > 0 && !HasErrors;
        }

        private void ApplySignature()
        {
            if (!_isSigningEnabled)
                throw new InvalidOperationException("Signing is not enabled. Apply signature is not allowed.");
            if (_selectedSignatureConfig == null)
                throw new InvalidOperationException("_selectedSignatureConfig is null. Should always be set to either a review signature config or the approve signature config.");
            // The callback is notified only after the model has applied the signature without
            // throwing.
            _model.ApplySignature(_selectedSignatureConfig, IsAccept, Comment);
            _artifactWithViewModelCallback.SignatureApplied();
        }
    }
}
