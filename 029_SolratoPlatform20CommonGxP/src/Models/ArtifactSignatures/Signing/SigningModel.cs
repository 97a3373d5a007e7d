/*
 * Coordinates signing of regulated evaluations and published procedures for the current user. It
 * starts signature workflows, builds the list of active-signature artifacts a viewer may act on,
 * and applies or authorizes single signatures. It passes itself as both folder provider and
 * signature applier into every ArtifactWithSignaturesModel it builds, so calls on those models
 * come back here. Records, configurations and users come through ArtifactSignaturesDataManager,
 * while artifact details and folder paths come from AssayManager. CurrentUser is shared state read
 * by filtering, ApplySignature and the modifier check, and the test helpers can replace it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing
{
    public class SigningModel : IArtifactFolderProvider, ISignaturesApplier, IProcedureSignatureStarter
    {
        private readonly ArtifactSignaturesDataManager _dataManager;
        private readonly AssayManager _assayManager;
        /// <summary>
        /// When true, ApplySignature refuses procedures and IsSigningAuthorized reports false for
        /// them; evaluations are unaffected.
        /// </summary>
        private readonly bool _isGxPUserOrAdminOnly;

        public SigningModel(ArtifactSignaturesDataManager dataManager, AssayManager assayManager, SessionUser currentUser,
            bool isGxPUserOrAdminOnly)
        {
            _dataManager = dataManager;
            _assayManager = assayManager;
            _isGxPUserOrAdminOnly = isGxPUserOrAdminOnly;
            // Copies the session user's username and display name; later checks compare against
            // the resulting IdentityName.
            CurrentUser = new SignatureUser(currentUser.Username, currentUser.DisplayName);
        }

        public SignatureUser CurrentUser { get; set; }

        /// <summary>
        /// Calls OpenConfigurations on every read, so each enabled check below fetches the
        /// configurations again.
        /// </summary>
        private AllSignaturesConfigurationsModel AllSignaturesConfigurationsModel => _dataManager.OpenConfigurations();

        public bool IsEvaluationSigningEnabled => AllSignaturesConfigurationsModel.EvaluationSignaturesConfigModel.IsEnabled;

        public bool IsProcedureSigningEnabled => AllSignaturesConfigurationsModel.ProcedureSignaturesConfigModel.IsEnabled;

        public void RefreshContext()
        {
            _dataManager.RefreshContext();
        }

        /// <summary>
        /// Builds a new record for this evaluation version and seeds it with a start signature made
        /// from the comment and CurrentUser. The start signature is added before
        /// StartSignatureWorkflow, so it is part of the record handed to the data manager.
        /// </summary>
        public void StartEvaluationSignatureWorkflowAndApplyStartSignature(Guid evaluationId, int evaluationVersion, string signatureComment)
        {
            var newEvaluationSignature = EvaluationSignaturesModel.CreateWithNewId(evaluationId, evaluationVersion);

            var startSignature = ArtifactSignaturesDataManager.CreateStartSignature(signatureComment, CurrentUser);

            newEvaluationSignature.AppliedSignatures.Add(startSignature);

            _dataManager.StartSignatureWorkflow(newEvaluationSignature);
        }

        /// <summary>
        /// Same sequence as the evaluation case, but the ProcedureSignaturesModel type later routes
        /// this record to the procedure reader.
        /// </summary>
        public void StartProcedureSignatureWorkflowAndApplyStartSignature(Guid procedureId, int procedureVersion, string signatureComment)
        {
            var newProcedureSignature = ProcedureSignaturesModel.CreateWithNewId(procedureId, procedureVersion);

            var startSignature = ArtifactSignaturesDataManager.CreateStartSignature(signatureComment, CurrentUser);

            newProcedureSignature.AppliedSignatures.Add(startSignature);

            _dataManager.StartSignatureWorkflow(newProcedureSignature);
        }

        public IEnumerable<ArtifactWithSignaturesModel> ActiveSignatureArtifacts(ActiveSignaturesFilter activeSignaturesFilter)
        {
            // Materialized once because it is read twice for ids and again for each artifact in
            // the helper.
            var activeSignatures = _dataManager.ActiveSignatures().ToList();

            var evaluationIds = activeSignatures.Where(a => a.Signatures is EvaluationSignaturesModel).Select(e => e.Signatures.ArtifactId).ToList();
            // The reader is called only with a non-empty id list; otherwise an empty list is used.
            var evaluations = evaluationIds.Any() ? _assayManager.EvaluationReader.GetLatestVersionEvaluations(evaluationIds).ToList() : new List<EvaluationBrowseData>();

            var procedureIds = activeSignatures.Where(a => a.Signatures is ProcedureSignaturesModel).Select(e => e.Signatures.ArtifactId).ToList();
            var procedures = procedureIds.Any() ? _assayManager.ProcedureReader.GetPublishedProcedures(procedureIds).ToList() : new List<PublishedProcedureBrowseData>();

            // NotCurrentUser is built from the other two filters: artifacts offered to other users
            // minus those also offered to the current user. Example: if artifact A is in both
            // filtered lists and B is only among other users, only B is returned. All
            // re-enumerates the current-user sequence for each candidate.
            if (activeSignaturesFilter != ActiveSignaturesFilter.NotCurrentUser)
            {
                return FilterActiveSignatureArtifacts(activeSignaturesFilter, activeSignatures, evaluations, procedures);
            }

            var activeSignaturesForCurrentUser = FilterActiveSignatureArtifacts(ActiveSignaturesFilter.CurrentUser, activeSignatures, evaluations, procedures);
            return FilterActiveSignatureArtifacts(ActiveSignaturesFilter.OtherUsers, activeSignatures, evaluations, procedures)
                .Where(o => activeSignaturesForCurrentUser.All(c => c.ArtifactId != o.ArtifactId));
        }

        /// <summary>
        /// Concatenates the filtered evaluations, then the procedures, and orders them by
        /// ActiveTime descending so the longest-unmodified artifacts come first. An artifact with a
        /// null ModifiedDate has a null ActiveTime, which sorts last in descending order.
        /// </summary>
        private IEnumerable<ArtifactWithSignaturesModel> FilterActiveSignatureArtifacts(ActiveSignaturesFilter activeSignaturesFilter, List<SignaturesWithAvailableConfigurations> activeSignaturesWithAvailableConfigurations, IEnumerable<EvaluationBrowseData> evaluations, IEnumerable<PublishedProcedureBrowseData> procedures)
        {
            var activeSignatures = new List<ArtifactWithSignaturesModel>();

            var activeSignatureEvaluations = FilterActiveSignatureArtifactsHelper(activeSignaturesFilter, activeSignaturesWithAvailableConfigurations, evaluations);
            activeSignatures.AddRange(activeSignatureEvaluations);

            var activeSignatureProcedures = FilterActiveSignatureArtifactsHelper(activeSignaturesFilter, activeSignaturesWithAvailableConfigurations, procedures);
            activeSignatures.AddRange(activeSignatureProcedures);

            return activeSignatures.OrderByDescending(a => a.ActiveTime);
        }

        private IEnumerable<ArtifactWithSignaturesModel> FilterActiveSignatureArtifactsHelper(ActiveSignaturesFilter activeSignaturesFilter, List<SignaturesWithAvailableConfigurations> activeSignaturesWithAvailableConfigurations, IEnumerable<IBrowseDataItem> artifacts)
        {
            var activeSignatures = new List<ArtifactWithSignaturesModel>();
            foreach (var artifact in artifacts)
            {
                // Single needs exactly one active record per artifact id and throws otherwise.
                var activeSignature = activeSignaturesWithAvailableConfigurations.Single(s => s.Signatures.ArtifactId == artifact.Id);
                // The remover narrows configs using the filter, CurrentUser and the artifact's
                // last modifier. An artifact left with no config is skipped entirely.
                var availableConfigs = UnavailableSignatureConfigRemover.RemoveUnavailableConfigsBasedOnUsers(activeSignaturesFilter, activeSignature.AvailableConfigs, CurrentUser, artifact.ModifiedByUserIdentityName).ToList();
                if (availableConfigs.Any())
                {
                    var activeSignatureModel = CreateArtifactWithSignaturesModel(artifact, activeSignature, availableConfigs);

                    activeSignatures.Add(activeSignatureModel);
                }
            }
            return activeSignatures;
        }

        private ArtifactWithSignaturesModel CreateArtifactWithSignaturesModel(IBrowseDataItem artifact, SignaturesWithAvailableConfigurations activeSignature, List<SignatureConfigModelBase> availableConfigs)
        {
            // Testability mode is read from the data manager on each call and decides which
            // factory builds the model.
            return IsTestabilityMode
                ? ArtifactWithSignaturesModel.CreateInTestabilityMode(artifact, activeSignature.Signatures, availableConfigs, this, this, _isGxPUserOrAdminOnly)
                : new ArtifactWithSignaturesModel(artifact, activeSignature.Signatures, availableConfigs, this, this, _isGxPUserOrAdminOnly);
        }

        /// <summary>
        /// Compares identity names only; ApplySignature uses this to stop the last modifier from
        /// signing.
        /// </summary>
        private bool IsModifiedByCurrentUser(ArtifactWithSignaturesModel artifactWithSignatures)
        {
            return artifactWithSignatures.ModifiedByUserIdentityName == CurrentUser.IdentityName;
        }

        public bool IsActiveSignatureEvaluation(Guid evaluationId)
        {
            return _dataManager.IsActiveSignatureArtifact(evaluationId);
        }

        /// <summary>
        /// Checks run in order: the last modifier is refused first, then procedures when the
        /// GxP-only flag is set. Either check raises ValidationException before the data manager is
        /// called.
        /// </summary>
        public void ApplySignature(ArtifactWithSignaturesModel artifactWithSignatures, SignatureConfigModelBase signatureConfig, SignatureDecision decision, string comment)
        {
            if (IsModifiedByCurrentUser(artifactWithSignatures))
            {
                throw new ValidationException("The current user has saved the artifact and is not allowed to apply signatures.");
            }

            if (_isGxPUserOrAdminOnly && artifactWithSignatures.IsProcedure)
            {
                throw new ValidationException("Only GxPdevelopers may sign regulated procedures");
            }

            _dataManager.ApplySignature(artifactWithSignatures.Signatures, signatureConfig, comment, decision, CurrentUser);
        }

        /// <summary>
        /// Mirrors only the second ApplySignature check, so it can return true for the last
        /// modifier, whose signing would still be refused.
        /// </summary>
        public bool IsSigningAuthorized(ArtifactWithSignaturesModel artifactWithSignatures)
        {
            return !_isGxPUserOrAdminOnly || !artifactWithSignatures.IsProcedure;
        }

        /// <summary>
        /// Replaces CurrentUser for all later filtering and signing on this instance.
        /// </summary>
        public void SetCurrentUserForTestPurpose(SignatureUser user)
        {
            CurrentUser = user;
        }

        public IEnumerable<SignatureUser> AllUsersForTestPurpose => _dataManager.GetAllUsers();

        /// <summary>
        /// Published procedures resolve their path through the procedure folder lookup; every other
        /// item uses the general folder path.
        /// </summary>
        public string FolderPath(IBrowseDataItem browseDataItem)
        {
            if (browseDataItem is PublishedProcedureBrowseData)
            {
                return _assayManager.GetPublishedProcedureFolderPath(browseDataItem.FolderId);
            }

            return _assayManager.GetFolderPath(browseDataItem.FolderId);
        }

        public bool IsTestabilityMode => _dataManager.IsTestabilityMode;
    }
}
