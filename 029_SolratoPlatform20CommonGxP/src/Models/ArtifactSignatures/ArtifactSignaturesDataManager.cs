/*
 * Connects the application's signature models to the entity data held by ArtifactSignatureService.
 * Each public operation uses the mappers built in the constructor to turn models into entities,
 * calls the service to validate or store them, and maps the results back into models. All the
 * mappers share one SignatureUserProvider, whose user cache is filled at construction and refilled
 * by RefreshContext. Configurations are read per artifact type, and a default is used when none is
 * stored. Starting a workflow checks the stored configuration, validates the signatures and then
 * persists them; applying a signature validates it before adding it and saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Mapping;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels.Mapping;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Signature = Solrato.Platform20.DAL.Entity.Models.Signature;


namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    /// <summary>
    /// Disposing this manager disposes the ArtifactSignatureService passed to the constructor, so
    /// the caller should not keep using that service afterwards.
    /// </summary>
    public class ArtifactSignaturesDataManager : IDisposable
    {
        private readonly ArtifactSignatureService _artifactSignatureService;
        private readonly SignatureConfigMapper _signatureConfigMapper;
        private readonly SignaturesConfigMapper _signaturesConfigMapper;
        private readonly SignaturesMapper _signaturesMapper;
        private readonly SignatureUserProvider _signatureUserProvider;
        /// <summary>
        /// Set after the first disposal so that later calls to Dispose do nothing.
        /// </summary>
        private bool _isDisposed;

        public bool IsTestabilityMode => _artifactSignatureService.IsTestabilityMode;


        public ArtifactSignaturesDataManager(ArtifactSignatureService artifactSignatureService)
        {
            _artifactSignatureService = artifactSignatureService;
            _signatureUserProvider = new SignatureUserProvider(artifactSignatureService);
            // The cache is filled before the mappers are built, so user lookups made during
            // mapping can be answered from memory from the first call on.
            _signatureUserProvider.FillUserCache();
            _signatureConfigMapper = new SignatureConfigMapper(_signatureUserProvider);
            _signaturesConfigMapper = new SignaturesConfigMapper(_signatureConfigMapper);
            // The inner SignatureMapper shares the same user provider; ValidateApplySignature
            // reaches it through _signaturesMapper.SignatureMapper.
            _signaturesMapper = new SignaturesMapper(new SignatureMapper(_signatureUserProvider));
        }

        /// <summary>
        /// Both configurations are validated and staged first, then one history entry and a single
        /// Save follow. If the second validation throws, Save is never reached.
        /// </summary>
        public void SaveConfigurations(AllSignaturesConfigurationsModel allSignaturesConfigurations, SessionUser user,
            string comment)
        {
            SaveSignaturesConfig(allSignaturesConfigurations.EvaluationSignaturesConfigModel, comment);
            SaveSignaturesConfig(allSignaturesConfigurations.ProcedureSignaturesConfigModel, comment);

            // Requires a non-null user, because its UserId is read here.
            _artifactSignatureService.AddActionHistorySignaturesConfig(user.UserId, comment);
            _artifactSignatureService.Save();
        }

        /// <summary>
        /// Each artifact type is read separately. A default model returned for a missing
        /// configuration is not saved here; it is stored only if it is later passed to
        /// SaveConfigurations.
        /// </summary>
        public AllSignaturesConfigurationsModel OpenConfigurations()
        {
            var evaluationSignaturesConfigModel = OpenOrCreateEvaluationSignatureConfigModel();
            var procedureSignatureConfigModel = OpenOrCreateRegulatedProcedureSignatureConfigModel();

            return new AllSignaturesConfigurationsModel(evaluationSignaturesConfigModel, procedureSignatureConfigModel);
        }

        public IEnumerable<SignatureUser> GetAllUsers()
        {
            return _signatureUserProvider.GetAllUsers();
        }

        /// <summary>
        /// Returns a new, unsaved review signature with purpose "Create" and decision Accepted,
        /// signed by the given user; nothing is stored by this method.
        /// </summary>
        public static ReviewSignatureModel CreateStartSignature(string signatureComment, SignatureUser user)
        {
            var startSignature = ReviewSignatureModel.CreateWithNewId();
            startSignature.Purpose = "Create";
            startSignature.Comment = signatureComment;
            startSignature.SignedByUser = user;
            startSignature.Decision = SignatureDecision.Accepted;
            return startSignature;
        }

        /// <summary>
        /// When the configuration for this kind of signatures is disabled, the method returns
        /// without validating or saving anything. Validation runs before the save, so a validation
        /// that throws leaves storage untouched.
        /// </summary>
        public void StartSignatureWorkflow(SignaturesModelBase signatures)
        {
            if (IsSignaturesEnabled(signatures))
            {
                ValidateStartSignature(signatures);
                AddOrUpdateArtifactSignature(signatures);
            }
        }

        private bool IsSignaturesEnabled(SignaturesModelBase signatures)
        {
            // Both configurations are loaded on every call, so a default configuration decides the
            // outcome when nothing is stored yet.
            var configs = OpenConfigurations();

            // Only the two shown subtypes are accepted; any other SignaturesModelBase makes
            // StartSignatureWorkflow throw ArgumentOutOfRangeException.
            return signatures switch
            {
                EvaluationSignaturesModel => configs.EvaluationSignaturesConfigModel.IsEnabled,
                ProcedureSignaturesModel => configs.ProcedureSignaturesConfigModel.IsEnabled,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        public IEnumerable<SignaturesWithAvailableConfigurations> ActiveSignatures()
        {
            var activeSignaturesWithAvailableConfigsDal = _artifactSignatureService.ActiveSignatures();
            return MapToActiveSignaturesWithAvailableConfigs(activeSignaturesWithAvailableConfigsDal);
        }

        /// <summary>
        /// Select is lazy, so mapping runs only when the result is enumerated, and it runs again on
        /// each enumeration using the mappers' state at that moment. The inner AvailableConfigs
        /// sequence is lazy in the same way.
        /// </summary>
        private IEnumerable<SignaturesWithAvailableConfigurations> MapToActiveSignaturesWithAvailableConfigs(
            IEnumerable<SignaturesWithAvailableConfigurationsDal> activeSignaturesWithAvailableConfigsDal)
        {
            return activeSignaturesWithAvailableConfigsDal.Select(e => new SignaturesWithAvailableConfigurations(
                _signaturesMapper.MapToModel(e.Signatures),
                e.AvailableConfigs.Select(c => _signatureConfigMapper.MapToModel(c))));
        }

        public bool IsActiveSignatureArtifact(Guid artifactId)
        {
            return _artifactSignatureService.IsActiveSignatureArtifact(artifactId);
        }

        /// <summary>
        /// A config counts as available only if an available entity has the same signature type,
        /// the same purpose, and an authorized user whose IdentityName is equal to
        /// userIdentityName. The comparison uses string ==, so it is ordinal and case-sensitive:
        /// "Lab\\Ann" does not match "lab\\ann".
        /// </summary>
        public bool IsAvailableSignatureConfig(SignatureConfigModelBase signatureConfig,
            SignaturesModelBase signatures, string userIdentityName)
        {
            var signaturesEntity = _signaturesMapper.MapToEntity(signatures);
            var availableConfigs = _artifactSignatureService.GetAvailableSignatureConfigs(signaturesEntity);

            var signatureConfigEntity = _signatureConfigMapper.MapToEntity(signatureConfig);
            return availableConfigs.Any(c => c.SignatureType == signatureConfigEntity.SignatureType
                                             && c.Purpose == signatureConfigEntity.Purpose
                                             && c.AuthorizedUsers.Any(u => u.IdentityName == userIdentityName));
        }

        /// <summary>
        /// Returns null both for browse items of an unsupported kind, such as RunBrowseData, which
        /// maps to ArtifactType.None, and when the service finds no signatures.
        /// </summary>
        public SignaturesModelBase OpenSignatures(IBrowseDataItem browseDataItem)
        {
            var artifactType = GetArtifactType(browseDataItem);
            if (artifactType == ArtifactType.None)
            {
                return null;
            }

            // Only evaluation and published procedure items get this far, so the version number
            // always comes from one of those two properties.
            var versionNumber = GetArtifactVersionNumber(browseDataItem);

            var signatures = _artifactSignatureService.OpenSignatures(artifactType, browseDataItem.Id, versionNumber);
            return signatures == null ? null : _signaturesMapper.MapToModel(signatures);
        }


        /// <summary>
        /// An ApproveSignatureConfigModel produces an approve signature; every other config type
        /// produces a review signature. For example, a config whose Purpose is "QA" yields a review
        /// signature with purpose "QA".
        /// </summary>
        public void ApplySignature(SignaturesModelBase signatures,
            SignatureConfigModelBase signatureConfig, string comment,
            SignatureDecision decision, SignatureUser user)
        {
            var signature = signatureConfig switch
            {
                ApproveSignatureConfigModel => ApproveSignatureModel.CreateWithNewId() as SignatureModelBase,
                _ => ReviewSignatureModel.CreateWithNewId()
            };

            signature.Purpose = signatureConfig.Purpose;
            signature.Comment = comment;
            signature.Decision = decision;
            signature.SignedByUser = user;

            // Validation runs on the entity form before the signature is added, so if it throws,
            // AppliedSignatures is unchanged. Once it passes, the caller's model is changed in
            // place and then persisted.
            ValidateApplySignature(signatures, signature);

            signatures.AppliedSignatures.Add(signature);
            AddOrUpdateArtifactSignature(signatures);
        }

        private void ValidateApplySignature(SignaturesModelBase signatures, SignatureModelBase signature)
        {
            var signaturesEntity = _signaturesMapper.MapToEntity(signatures);
            // The signature entity is mapped against the parent signatures entity, so the service
            // can check it within that context.
            var signatureEntity = _signaturesMapper.SignatureMapper.MapToEntity(signature, signaturesEntity);

            _artifactSignatureService.ValidateApplySignature(signaturesEntity, signatureEntity);
        }

        private void ValidateStartSignature(SignaturesModelBase signatures)
        {
            var signaturesEntity = _signaturesMapper.MapToEntity(signatures);
            _artifactSignatureService.ValidateStartSignatures(signaturesEntity);
            // The instance check on the signatures entity runs first, then the static check that a
            // start signature is applied.
            ArtifactSignatureService.ValidateThatStartSignatureIsApplied(signaturesEntity);
        }

        /// <summary>
        /// The model is mapped again on each call and saved immediately, so every call produces its
        /// own Save.
        /// </summary>
        private void AddOrUpdateArtifactSignature(SignaturesModelBase signatures)
        {
            var signaturesEntity = _signaturesMapper.MapToEntity(signatures);
            _artifactSignatureService.AddOrUpdateSignatures(signaturesEntity);
            _artifactSignatureService.Save();
        }

        /// <summary>
        /// Only validates and stages the configuration; SaveConfigurations makes the single Save
        /// after both configurations are staged.
        /// </summary>
        private void SaveSignaturesConfig(SignaturesConfigModelBase signaturesConfigModel, string comment)
        {
            var signaturesConfigEntity = _signaturesConfigMapper.MapToEntity(signaturesConfigModel);

            _artifactSignatureService.ValidateSignaturesConfig(signaturesConfigEntity);
            _artifactSignatureService.AddOrUpdateSignaturesConfig(signaturesConfigEntity);
        }

        private EvaluationSignaturesConfigModel OpenOrCreateEvaluationSignatureConfigModel()
        {
            var signaturesConfig = _artifactSignatureService.OpenSignaturesConfig(ArtifactType.EvaluationVersion);
            if (signaturesConfig == null)
            {
                return DefaultSignaturesConfigCreator.CreateDefaultEvaluationSignaturesConfigModel();
            }

            // The as cast yields null, rather than throwing, if the mapper returns a different
            // configuration type.
            return _signaturesConfigMapper.MapToModel(signaturesConfig) as EvaluationSignaturesConfigModel;
        }

        private ProcedureSignaturesConfigModel OpenOrCreateRegulatedProcedureSignatureConfigModel()
        {
            var signaturesConfig = _artifactSignatureService.OpenSignaturesConfig(ArtifactType.RegulatedProcedureVersion);
            if (signaturesConfig == null)
            {
                return DefaultSignaturesConfigCreator.CreateDefaultProcedureSignaturesConfigModel();
            }

            return _signaturesConfigMapper.MapToModel(signaturesConfig) as ProcedureSignaturesConfigModel;
        }

        /// <summary>
        /// RunBrowseData and every other unlisted type map to None, which OpenSignatures treats as
        /// having no signatures.
        /// </summary>
        private static ArtifactType GetArtifactType(IBrowseDataItem browseDataItem)
        {
            return browseDataItem switch
            {
                EvaluationBrowseData => ArtifactType.EvaluationVersion,
                PublishedProcedureBrowseData => ArtifactType.RegulatedProcedureVersion,
                _ => ArtifactType.None
            };
        }

        /// <summary>
        /// RunBrowseData has no version and gets null; any other unlisted type throws.
        /// </summary>
        private static int? GetArtifactVersionNumber(IBrowseDataItem browseDataItem)
        {
            return browseDataItem switch
            {
                EvaluationBrowseData evaluationBrowseData => evaluationBrowseData.EvaluationVersion,
                PublishedProcedureBrowseData publishedProcedureBrowseData => publishedProcedureBrowseData
                    .PublishedProcedureVersion,
                RunBrowseData => null,
                _ => throw new ArgumentOutOfRangeException(nameof(browseDataItem), "Not handled browse data type.")
            };
        }

        /// <summary>
        /// The service context is refreshed first, so the cache is then refilled from the refreshed
        /// data.
        /// </summary>
        public void RefreshContext()
        {
            _artifactSignatureService.RefreshContext();
            _signatureUserProvider.FillUserCache();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls coming from a finalizer (disposing false) do nothing, and repeated calls return
        /// early because of _isDisposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (_isDisposed)
            {
                return;
            }

            _artifactSignatureService?.Dispose();
            _isDisposed = true;
        }
    }
}
