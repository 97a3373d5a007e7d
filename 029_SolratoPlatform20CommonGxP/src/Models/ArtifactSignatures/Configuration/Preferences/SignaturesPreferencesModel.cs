/*
 * Backs a signature-preferences editor that either wraps a data manager and the session user, or
 * is created unavailable with neither. Configuration reads, the user list, saving and context
 * refresh go to ArtifactSignaturesDataManager. Adding, removing and reordering review signatures
 * only edit the passed configuration model in memory, until SaveAllConfigurations sends the whole
 * set together with the current user and Comment.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences
{
    public class SignaturesPreferencesModel
    {
        /// <summary>
        /// Null in an instance from CreateAsUnavailable, so callers check IsAvailable before using
        /// any member that calls it.
        /// </summary>
        private readonly ArtifactSignaturesDataManager _dataManager;
        private readonly SessionUser _currentUser;

        public static SignaturesPreferencesModel CreateAsUnavailable()
        {
            return new SignaturesPreferencesModel();
        }

        private SignaturesPreferencesModel()
        {
            IsAvailable = false;
        }

        public SignaturesPreferencesModel(ArtifactSignaturesDataManager dataManager, SessionUser currentUser)
        {
            _currentUser = currentUser;
            _dataManager = dataManager;
            IsAvailable = true;
        }

        public bool IsAvailable { get; }

        public string Comment { get; set; }

        /// <summary>
        /// Each read calls OpenConfigurations again instead of caching, so keep the returned object
        /// while editing and pass that same object to SaveAllConfigurations.
        /// </summary>
        public AllSignaturesConfigurationsModel AllSignaturesConfigurationsModel => _dataManager.OpenConfigurations();

        public IEnumerable<SignatureUser> AllUsers => _dataManager.GetAllUsers();

        public void SaveAllConfigurations(AllSignaturesConfigurationsModel allSignaturesConfigurations)
        {
            // Comment is read at save time, so set it before calling this.
            _dataManager.SaveConfigurations(allSignaturesConfigurations, _currentUser, Comment);
        }

        public void AddReviewSignature(SignaturesConfigModelBase signaturesConfig, string purpose, List<SignatureUser> selectedUsers)
        {
            signaturesConfig.AddReviewSignatureConfig(purpose, selectedUsers);
        }

        public void RemoveReviewSignature(SignaturesConfigModelBase signaturesConfig, SignatureConfigModelBase signatureConfig)
        {
            signaturesConfig.RemoveReviewSignature(signatureConfig);
        }

        public void MoveReviewSignatureBefore(SignaturesConfigModelBase signaturesConfig, SignatureConfigModelBase signatureConfig)
        {
            signaturesConfig.MoveReviewSignatureBefore(signatureConfig);
        }

        public void MoveReviewSignatureAfter(SignaturesConfigModelBase signaturesConfig, SignatureConfigModelBase signatureConfig)
        {
            signaturesConfig.MoveReviewSignatureAfter(signatureConfig);
        }

        public bool IsMoveReviewSignatureBeforePossible(SignaturesConfigModelBase signaturesConfig, SignatureConfigModelBase signatureConfig)
        {
            return signaturesConfig.IsMoveReviewSignatureBeforePossible(signatureConfig);
        }

        public bool IsMoveReviewSignatureAfterPossible(SignaturesConfigModelBase signaturesConfig, SignatureConfigModelBase signatureConfig)
        {
            return signaturesConfig.IsMoveReviewSignatureAfterPossible(signatureConfig);
        }

        public void RefreshContext()
        {
            _dataManager.RefreshContext();
        }
    }
}
