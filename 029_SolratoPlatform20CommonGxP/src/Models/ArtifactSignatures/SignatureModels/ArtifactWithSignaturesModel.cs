/*
 * Wraps one browse-data artifact (an evaluation or a published procedure) with its signatures
 * record and the signature configurations the caller may still apply, and exposes display values
 * read from the artifact. Folder lookup, signing and the authorization check go to the injected
 * IArtifactFolderProvider and ISignaturesApplier, which SigningModel supplies as itself. The model
 * therefore holds no signing logic of its own. Type-specific values such as revision and effective
 * date come from pattern matching on the artifact's concrete type.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    public class ArtifactWithSignaturesModel
    {
        /// <summary>
        /// Returned unchanged by AvailableConfigs; the model does not filter this sequence again.
        /// </summary>
        private readonly IEnumerable<SignatureConfigModelBase> _availableSignatureConfigs;
        private readonly IArtifactFolderProvider _artifactFolderProvider;
        private readonly ISignaturesApplier _signaturesApplier;

        public IBrowseDataItem Artifact { get; }

        public SignaturesModelBase Signatures { get; }

        public bool IsGxPUserOrAdminOnly { get; }

        public bool IsTestabilityMode { get; }

        /// <summary>
        /// Public construction always leaves IsTestabilityMode false; only CreateInTestabilityMode
        /// sets it to true.
        /// </summary>
        public ArtifactWithSignaturesModel(IBrowseDataItem artifact, SignaturesModelBase signatures, IEnumerable<SignatureConfigModelBase> availableSignatureConfigs,
            IArtifactFolderProvider artifactFolderProvider, ISignaturesApplier signaturesApplier, bool isGxPUserOrAdminOnly)
            : this(artifact, signatures, availableSignatureConfigs, artifactFolderProvider, signaturesApplier, isGxPUserOrAdminOnly, false)
        {
        }

        private ArtifactWithSignaturesModel(IBrowseDataItem artifact, SignaturesModelBase signatures,
            IEnumerable<SignatureConfigModelBase> availableSignatureConfigs, IArtifactFolderProvider artifactFolderProvider,
            ISignaturesApplier signaturesApplier, bool isGxPUserOrAdminOnly, bool isTestabilityMode)
        {
            _artifactFolderProvider = artifactFolderProvider;
            _signaturesApplier = signaturesApplier;

            Artifact = artifact;
            Signatures = signatures;
            IsGxPUserOrAdminOnly = isGxPUserOrAdminOnly;
            IsTestabilityMode = isTestabilityMode;
            _availableSignatureConfigs = availableSignatureConfigs;
        }

        /// <summary>
        /// Passes isGxPUserOnly into the IsGxPUserOrAdminOnly flag and forces IsTestabilityMode to
        /// true.
        /// </summary>
        public static ArtifactWithSignaturesModel CreateInTestabilityMode(IBrowseDataItem artifact, SignaturesModelBase signatures, IEnumerable<SignatureConfigModelBase> availableSignatureConfigs, IArtifactFolderProvider artifactFolderProvider, ISignaturesApplier signaturesApplier, bool isGxPUserOnly)
        {
            return new ArtifactWithSignaturesModel(artifact, signatures, availableSignatureConfigs, artifactFolderProvider, signaturesApplier, isGxPUserOnly, true);
        }

        public Guid ArtifactId => Artifact.Id;

        /// <summary>
        /// Throws InvalidOperationException when the artifact is neither an evaluation nor a
        /// published procedure, so read it only for those two types.
        /// </summary>
        public string ArtifactTypeDisplayName => GetArtifactTypeAsString();

        public bool IsEvaluation => Artifact is EvaluationBrowseData;

        public bool IsProcedure => Artifact is PublishedProcedureBrowseData;

        public string Name => Artifact.Name;

        public DateTimeOffset? ModifiedDate => Artifact.ModifiedDate;

        public DateTimeOffset? CreationDate => Artifact.CreatedDate;

        /// <summary>
        /// Time since the last modification, recomputed on every read, and null when ModifiedDate
        /// is null. Example: an artifact modified 3 hours ago gives about 03:00:00.
        /// </summary>
        public TimeSpan? ActiveTime => DateTimeOffset.Now - ModifiedDate;

        /// <summary>
        /// Null for evaluations, since only published procedures carry an effective date.
        /// </summary>
        public DateTimeOffset? ProcedureEffectiveDate => GetProcedureEffectiveDate();

        public string ModifiedByUserIdentityName => Artifact.ModifiedByUserIdentityName;

        public int? Revision => GetRevision();

        public string Description => Artifact.Description;

        /// <summary>
        /// Asked of the folder provider on each read and not cached.
        /// </summary>
        public string Folder => _artifactFolderProvider.FolderPath(Artifact);

        public IEnumerable<SignatureModelBase> AppliedSignatures => Signatures.AppliedSignatures;

        /// <summary>
        /// Maps the boolean to Accepted or Rejected and delegates. Any validation, such as refusing
        /// the last modifier, happens in the applier.
        /// </summary>
        public void ApplySignature(SignatureConfigModelBase signatureConfig, bool isAccepted, string signatureComment)
        {
            var decision = isAccepted ? SignatureDecision.Accepted : SignatureDecision.Rejected;
            _signaturesApplier.ApplySignature(this, signatureConfig, decision, signatureComment);
        }

        public bool IsSigningAuthorized()
        {
            return _signaturesApplier.IsSigningAuthorized(this);
        }

        public IEnumerable<SignatureConfigModelBase> AvailableConfigs()
        {
            return _availableSignatureConfigs;
        }

        private string GetArtifactTypeAsString()
        {
            if (IsEvaluation)
            {
                return "Regulated evaluation";
            }

            if (IsProcedure)
            {
                return "Regulated procedure";
            }

            throw new InvalidOperationException("Not handled signature artifact type.");
        }

        /// <summary>
        /// Returns EvaluationVersion for evaluations, PublishedProcedureVersion for procedures and
        /// null for anything else, unlike the type display name, which throws.
        /// </summary>
        private int? GetRevision()
        {
            if (Artifact is EvaluationBrowseData evaluationBrowseData)
            {
                return evaluationBrowseData.EvaluationVersion;
            }

            if (Artifact is PublishedProcedureBrowseData publishedProcedureBrowseData)
            {
                return publishedProcedureBrowseData.PublishedProcedureVersion;
            }

            return null;
        }

        private DateTimeOffset? GetProcedureEffectiveDate()
        {
            if (Artifact is PublishedProcedureBrowseData publishedProcedureBrowseData)
            {
                return publishedProcedureBrowseData.EffectiveDate;
            }

            return null;
        }
    }
}
