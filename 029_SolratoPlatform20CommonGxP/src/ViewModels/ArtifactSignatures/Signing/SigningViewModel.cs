/*
 * Drives a signing screen that lists artifacts awaiting signatures in two groups, those for the
 * current user and those for other users, and keeps one artifact selected in each group. Update
 * reloads both lists off the UI thread behind a progress dialog; each reload rebuilds the
 * selection view models and re-selects the previously chosen artifact by id, falling back to the
 * first one. Refreshing, applying a signature, switching tabs and picking a test user all lead
 * back to Update. The test-user list lets the model's current user be swapped, after which both
 * groups are reloaded for that identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using SignatureModels = Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class SigningViewModel : PropertyChangedNotifier, IArtifactWithSignaturesViewModelCallback
    {
        private readonly SigningModel _signingModel;
        private readonly IDialogService _dialogService;
        private readonly ISigningNavigator _navigator;
        private readonly IProgressService _progressService;

        private SignatureModels.ArtifactWithSignaturesModel _selectedSignatureArtifact;
        private SignatureModels.ArtifactWithSignaturesModel _selectedOtherArtifact;

        public SigningViewModel(SigningModel signingModel, IDialogService dialogService,
            ISigningNavigator navigator, IProgressService progressService)
        {
            _signingModel = signingModel;
            _dialogService = dialogService;
            _navigator = navigator;
            _progressService = progressService;

            // Test users are sorted by full name for display.
            AllUsersForTest = _signingModel.AllUsersForTestPurpose.Select(u => new SignatureUserViewModel(u))
                .OrderBy(u => u.FullName).ToList();

            // Assigned to the field rather than the property so that construction neither writes
            // the user back to the model nor starts a reload. SingleOrDefault yields null when no
            // test user matches the current identity and throws if two share it.
            _selectedCurrentUserForTest = AllUsersForTest.SingleOrDefault(u => u.IdentityName == _signingModel.CurrentUser.IdentityName);
        }

        /// <summary>
        /// Async void so UI events can start it without awaiting; the progress dialog closes in
        /// finally even if loading throws, and a loading error is reported to the user.
        /// </summary>
        private async void Update()
        {
            try
            {
                _progressService.Show("Signatures", "Updating pending signatures", false);
                _progressService.UpdateIndeterminate();

                // Both lists are loaded on a worker thread. The current user's list is loaded
                // first, so an exception there skips the other-users list and goes to the error
                // message.
                await Task.Run(() =>
                {
                    UpdateActiveArtifactForCurrentUser();
                    UpdateActiveArtifactForOtherUsers();
                });
            }
            catch (Exception ex)
            {
                _dialogService.ShowMessageBoxError($"Updating pending signatures failed: {ex.Message}");
            }
            finally
            {
                _progressService.Close();
            }
        }

        private void UpdateActiveArtifactForCurrentUser()
        {
            var activeArtifactModelsForCurrentUser = _signingModel.ActiveSignatureArtifacts(ActiveSignaturesFilter.CurrentUser).ToList();

            var activeArtifactsForCurrentUser = activeArtifactModelsForCurrentUser
                .Select(a => new ArtifactSelectionViewModel(a, SelectSignatureArtifact, IsSelectedSignatureArtifact)).ToList();

            ActiveArtifactsForCurrentUser = activeArtifactsForCurrentUser;

            // Runs after the new list is stored, so the re-selected model is an instance from that
            // list and the reference check in IsSelectedSignatureArtifact matches it.
            SelectSignatureArtifact(LastSelectedSignatureArtifact(activeArtifactModelsForCurrentUser, _selectedSignatureArtifact));

            RaisePropertyChanged(() => ActiveArtifactsForCurrentUser);
            RaisePropertyChanged(() => SignaturesForMeHeader);
            RaisePropertyChanged(() => HasItemsToSign);
        }

        private void UpdateActiveArtifactForOtherUsers()
        {
            var activeArtifactModelsForOtherUsers = _signingModel.ActiveSignatureArtifacts(ActiveSignaturesFilter.NotCurrentUser).ToList();

            var activeArtifactsForOtherUser = activeArtifactModelsForOtherUsers
                .Select(a => new ArtifactSelectionViewModel(a, SelectOtherArtifact, IsSelectedOtherArtifact)).ToList();

            ActiveArtifactsForOtherUsers = activeArtifactsForOtherUser;

            SelectOtherArtifact(LastSelectedSignatureArtifact(activeArtifactModelsForOtherUsers, _selectedOtherArtifact));

            RaisePropertyChanged(() => ActiveArtifactsForOtherUsers);
            RaisePropertyChanged(() => SignaturesForOthersHeader);
            RaisePropertyChanged(() => HasOtherItems);
        }

        /// <summary>
        /// Keeps the selection across reloads by matching ArtifactId and does not rely on the
        /// object instance. Example: previously selected id 7 with new list [3, 7] returns the new
        /// model for 7; with [3, 5] it returns 3; with an empty list or no earlier selection and an
        /// empty list it returns null.
        /// </summary>
        private static SignatureModels.ArtifactWithSignaturesModel LastSelectedSignatureArtifact(
            List<SignatureModels.ArtifactWithSignaturesModel> activeArtifactModelsForCurrentUser, SignatureModels.ArtifactWithSignaturesModel selectedSignatureArtifact)
        {
            var lastSelectedActiveArtifactModel =
                selectedSignatureArtifact != null ? activeArtifactModelsForCurrentUser.FirstOrDefault(a => a.ArtifactId == selectedSignatureArtifact.ArtifactId) : null;

            if (lastSelectedActiveArtifactModel == null)
            {
                lastSelectedActiveArtifactModel = activeArtifactModelsForCurrentUser.FirstOrDefault();
            }

            return lastSelectedActiveArtifactModel;
        }

        public void Refresh()
        {
            BusyMouseCursor.Show();
            Update();
        }

        /// <summary>
        /// Called back by the ArtifactWithSignaturesViewModel instances created here, which receive
        /// this object as their callback; the lists are reloaded because the signed artifact's
        /// pending state has changed.
        /// </summary>
        public void SignatureApplied()
        {
            _dialogService.ShowMessageBoxInfo("Signature successfully applied.");
            Update();
        }

        /// <summary>
        /// Shows the count only once a list has been loaded, for example "For me to sign (3)";
        /// before the first Update it is just "For me to sign".
        /// </summary>
        public string SignaturesForMeHeader => $"For me to sign" + (ActiveArtifactsForCurrentUser != null ? $" ({ActiveArtifactsForCurrentUser?.Count})" : string.Empty);

        public bool HasItemsToSign => ActiveArtifactsForCurrentUser != null && ActiveArtifactsForCurrentUser.Any();

        public List<ArtifactSelectionViewModel> ActiveArtifactsForCurrentUser { get; set; }

        public ArtifactWithSignaturesViewModel SelectedSignatureArtifact { get; private set; }

        /// <summary>
        /// For null the field is cleared but the exposed SelectedSignatureArtifact is left
        /// unchanged and no change is raised. A non-null artifact gets a fresh view model with the
        /// flag true, and SelectOtherArtifact passes false for the same constructor argument.
        /// </summary>
        private void SelectSignatureArtifact(SignatureModels.ArtifactWithSignaturesModel artifact)
        {
            _selectedSignatureArtifact = artifact;

            if (artifact != null)
            {
                SelectedSignatureArtifact = new ArtifactWithSignaturesViewModel(artifact, true, _dialogService, this, _navigator);
                RaisePropertyChanged(() => SelectedSignatureArtifact);
            }
        }

        /// <summary>
        /// Compares instances, not ids, so only a model from the current list counts as selected.
        /// </summary>
        private bool IsSelectedSignatureArtifact(SignatureModels.ArtifactWithSignaturesModel artifact) => ReferenceEquals(artifact, _selectedSignatureArtifact);

        public string SignaturesForOthersHeader => $"For others to sign" + (ActiveArtifactsForOtherUsers != null ? $" ({ActiveArtifactsForOtherUsers.Count})" : string.Empty);

        public List<ArtifactSelectionViewModel> ActiveArtifactsForOtherUsers { get; set; }

        public bool HasOtherItems => ActiveArtifactsForOtherUsers != null && ActiveArtifactsForOtherUsers.Any();

        public ArtifactWithSignaturesViewModel SelectedOtherArtifact { get; private set; }

        private void SelectOtherArtifact(SignatureModels.ArtifactWithSignaturesModel artifact)
        {
            _selectedOtherArtifact = artifact;

            if (artifact != null)
            {
                SelectedOtherArtifact = new ArtifactWithSignaturesViewModel(artifact, false, _dialogService, this, _navigator);
                RaisePropertyChanged(() => SelectedOtherArtifact);
            }
        }

        private bool IsSelectedOtherArtifact(SignatureModels.ArtifactWithSignaturesModel artifact) => ReferenceEquals(artifact, _selectedOtherArtifact);

        public IEnumerable<SignatureUserViewModel> AllUsersForTest { get; }

        private SignatureUserViewModel _selectedCurrentUserForTest;

        public SignatureUserViewModel SelectedCurrentUserForTest
        {
            get => _selectedCurrentUserForTest;
            set
            {
                // Checks by reference, so a different view model for the same identity still
                // counts as a change.
                if (ReferenceEquals(_selectedCurrentUserForTest, value))
                    return;

                _selectedCurrentUserForTest = value;
                RaisePropertyChanged(() => SelectedCurrentUserForTest);

                // Clearing the selection leaves the model's current user as it was and does not
                // reload.
                if (_selectedCurrentUserForTest != null)
                {
                    // Only the identity and full name are copied into a new SignatureUser, which
                    // the model then treats as the current user for both filters on the next
                    // reload.
                    var signatureUser = new SignatureUser(_selectedCurrentUserForTest.IdentityName, _selectedCurrentUserForTest.FullName);

                    _signingModel.SetCurrentUserForTestPurpose(signatureUser);

                    Update();
                }
            }
        }

        private int _selectedSignaturesForUserTab;

        public int SelectedSignaturesForUserTab
        {
            get => _selectedSignaturesForUserTab;
            set
            {
                if (value == _selectedSignaturesForUserTab)
                    return;
                _selectedSignaturesForUserTab = value;

                // Any tab change reloads both lists, even though only one tab is visible at a
                // time.
                Update();
            }
        }

        public bool IsTestabilityMode => _signingModel.IsTestabilityMode;
    }
}
