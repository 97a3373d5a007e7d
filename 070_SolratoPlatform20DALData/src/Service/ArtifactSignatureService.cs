/*
 * Reads, validates and stages changes to artifact signature workflows through one Entity Framework
 * DatabaseContext. There are two kinds of data: per-artifact-type SignaturesConfig definitions,
 * which hold ordered Review steps optionally ended by one Approve step, each with authorized
 * users, and per-artifact-version Signatures, which hold the applied signatures. Add, update and
 * remove methods only change the tracked context, and nothing is written until Save calls
 * SaveChanges. Validation methods throw ValidationException and are not called by the add methods,
 * so a caller runs, for example, ValidateSignaturesConfig before AddOrUpdateSignaturesConfig and
 * ValidateApplySignature before AddOrUpdateSignatures. Whether a flow is active, complete or has
 * available steps is derived by comparing the applied signatures' types, decisions and purposes
 * with the configured steps.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Models;
using System.Data.Entity;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Service for accessing artifact signature data.
    /// </summary>
    public class ArtifactSignatureService : IDisposable
    {
        /// <summary>
        /// The Create purpose for the start signature.
        /// </summary>
        public const string StartSignaturePurpose = "Create";

        /// <summary>
        /// Replaced by RefreshContext and set to null by Dispose; every query and staged change
        /// goes through the instance held here at the time of the call.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Null when a constructor taking a DatabaseContext is used, which makes RefreshContext
        /// throw for such instances.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Compared with the signer's IdentityName in ValidateApplySignature unless
        /// IsTestabilityMode is set; left null by the protected constructor.
        /// </summary>
        private readonly string _currentUserIdentityName;

        /// <summary>
        /// When true, ValidateApplySignature skips the check that the signer is the current user;
        /// set by CreateInTestabilityMode and the protected constructor, false for the public
        /// constructors.
        /// </summary>
        public bool IsTestabilityMode { get; }

        public static ArtifactSignatureService CreateInTestabilityMode(string connectionString, string currentUserIdentityName)
        {
            // Same as the public string constructor except that the current-user check in
            // ValidateApplySignature is skipped.
            return new ArtifactSignatureService(connectionString, currentUserIdentityName, isTestabilityMode: true);
        }

        /// <summary>
        /// Instantiates a new service to perform Signatures operations.
        /// </summary>
        /// <param name="connectionString">Connection string to use.</param>
        /// <param name="currentUserIdentityName">Identity name of the logged-in user.</param>
        public ArtifactSignatureService(string connectionString, string currentUserIdentityName)
            : this(connectionString, currentUserIdentityName, false)
        { }

        /// <summary>
        /// Instantiates a new service to perform Signatures operations.
        /// </summary>
        /// <param name="connectionString">Connection string to use.</param>
        /// <param name="currentUserIdentityName">Identity name of the logged-in user.</param>
        /// <param name="isTestabilityMode">Whether testability constructor should be used.</param>
        private ArtifactSignatureService(string connectionString, string currentUserIdentityName, bool isTestabilityMode)
        {
            _connectionString = connectionString;
            _currentUserIdentityName = currentUserIdentityName;
            IsTestabilityMode = isTestabilityMode;
            // The service creates this context itself and disposes it in Dispose and
            // RefreshContext.
            _context = new DatabaseContext(connectionString);
        }

        /// <summary>
        /// This constructor is used for testability.
        /// </summary>
        /// <param name="context">Database context to use.</param>
        protected ArtifactSignatureService(DatabaseContext context)
        {
            // No connection string or current user is stored, so RefreshContext throws for this
            // instance and the signer check is bypassed through IsTestabilityMode.
            _context = context;
            IsTestabilityMode = true;
        }

        /// <summary>
        /// This constructor is used for testability.
        /// </summary>
        /// <param name="context">Database context to use.</param>
        /// <param name="currentUserIdentityName">Identity name of the logged-in user.</param>
        public ArtifactSignatureService(DatabaseContext context, string currentUserIdentityName)
        {
            _context = context;
            _currentUserIdentityName = currentUserIdentityName;
            // Unlike the protected constructor, the current-user check stays active, so a caller
            // passing its own context still gets the signer compared with currentUserIdentityName.
            IsTestabilityMode = false;
        }

        /// <summary>
        /// Exposes the database context of the instance, used for testability.
        /// </summary>
        protected DatabaseContext ContextForTestAccess => _context;

        public void RefreshContext()
        {
            // Only instances built from a connection string can rebuild their context; the new
            // context holds none of the tracked entities or unsaved changes of the old one.
            if (string.IsNullOrEmpty(_connectionString))
            {
                throw new InvalidOperationException("Service not correctly initiated");
            }

            // The old context is disposed before the replacement is created, so entities loaded
            // earlier are no longer tracked by this service.
            _context.Dispose();
            _context = new DatabaseContext(_connectionString);
        }

        /// <summary>
        /// Adds or updates a signature config in the database.
        /// </summary>
        /// <param name="signaturesConfig">The signature config.</param>
        public void AddOrUpdateSignaturesConfig(SignaturesConfig signaturesConfig)
        {
            // The lookup goes through OpenSignaturesConfig, so the existing config is tracked
            // together with its SignatureConfigs and authorized users when it is removed.
            var existingSignaturesConfig = OpenSignaturesConfig(signaturesConfig.ArtifactType);
            if (existingSignaturesConfig != null)
            {
                // Replacement is a remove plus an add rather than an in-place edit; both are only
                // staged until Save.
                _context.SignaturesConfig.Remove(existingSignaturesConfig);
            }

            _context.SignaturesConfig.Add(signaturesConfig);
        }

        /// <summary>
        /// Removes a signatures config.
        /// </summary>
        /// <param name="signaturesConfig">The signatures config to remove.</param>
        public void RemoveSignaturesConfig(SignaturesConfig signaturesConfig)
        {
            _context.SignaturesConfig.Remove(signaturesConfig);
        }

        /// <summary>
        /// Checks if there is a signatures workflow involved with an artifact version.
        /// </summary>
        /// <param name="artifactType">The type of the artifact.</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="artifactVersionNumber">The version number of the artifact</param>
        public bool HasSignatureWorkflow(ArtifactType artifactType, Guid artifactId, int? artifactVersionNumber)
        {
            // True as soon as any applied Signature row belongs to the matching Signatures, so a
            // started flow with no applied signatures yet returns false.
            return _context.Signature.Any(s => s.Signatures.ArtifactType == artifactType && s.Signatures.ArtifactId == artifactId && s.Signatures.ArtifactVersionNumber == artifactVersionNumber);
        }

        public void AddActionHistorySignaturesConfig(Guid userId, string comment)
        {
            // If no user has this id, the history entry is still added, with a null IdentityName.
            var userIdentityName = _context.SolratoUsers.FirstOrDefault(user => user.UserId == userId)?.IdentityName;
            // The entry carries the default ArtifactType rather than a specific type, and its time
            // comes from the local clock of the machine running this code.
            var actionHistorySignaturesConfig = new ActionHistorySignaturesConfig
            {
                Comment = comment,
                ArtifactType = default(ArtifactType),
                Time = new DateTimeOffset(DateTime.Now),
                UserId = userId,
                IdentityName = userIdentityName
            };

            // Staged only; written by the next Save.
            _context.ActionHistorySignaturesConfigs.Add(actionHistorySignaturesConfig);
        }

        /// <summary>
        /// Validates creation/update of a signature config
        /// </summary>
        public void ValidateSignaturesConfig(SignaturesConfig signaturesConfig)
        {
            // Grouping by Purpose finds every purpose used more than once; for example, two
            // configs with purpose Review put Review into the message.
            var duplicatedPurposes = signaturesConfig.SignatureConfigs
                .GroupBy(x => x.Purpose)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key).ToList();
            if (duplicatedPurposes.Any())
            {
                throw new ValidationException(
                    $"The purpose of the signature must be unique within the artifact type {signaturesConfig.ArtifactType}. Duplicated purposes: {string.Join(", ", duplicatedPurposes)}");
            }

            // Checks the collection order, not just the set of values: indexes 0, 1, 3 fail at i =
            // 2 and 1, 0 fail at i = 0, so the configs must already be sorted by OrderIndex
            // starting at zero.
            for (int i = 0; i < signaturesConfig.SignatureConfigs.Count; i++)
            {
                if (signaturesConfig.SignatureConfigs.ElementAt(i).OrderIndex != i)
                {
                    throw new ValidationException($"The order index of the signatures in the artifact type {signaturesConfig.ArtifactType} are not consecutive.");
                }
            }

            // At most one Approve step per artifact type; IsApproveAvailable depends on this when
            // it takes the first Approve config.
            if (signaturesConfig.SignatureConfigs.Count(c => c.SignatureType == SignatureType.Approve) > 1)
            {
                throw new ValidationException($"Only one Approve signature is allowed for the artifact type {signaturesConfig.ArtifactType}.");
            }

            var approveSignatureConfig = signaturesConfig.SignatureConfigs.FirstOrDefault(c => c.SignatureType == SignatureType.Approve);
            if (approveSignatureConfig != null)
            {
                // With consecutive indexes from zero, the Approve step must hold the highest
                // index, for example index 2 of three configs.
                if (approveSignatureConfig.OrderIndex != signaturesConfig.SignatureConfigs.Max(c => c.OrderIndex))
                {
                    throw new ValidationException($"The Approve signature must be the last signature for the artifact type {signaturesConfig.ArtifactType}.");
                }
            }

            // Identity names of all users are loaded once, and every authorized user is checked
            // against this in-memory list.
            var solratoUsers = GetAllUsers().Select(u => u.IdentityName).ToList();
            foreach (var signatureConfig in signaturesConfig.SignatureConfigs)
            {
                // Configs whose AuthorizedUsers is null skip both the user check and the
                // reserved-purpose check below.
                if (signatureConfig.AuthorizedUsers != null)
                {
                    foreach (var authorizedUser in signatureConfig.AuthorizedUsers)
                    {
                        if (!solratoUsers.Contains(authorizedUser.IdentityName))
                        {
                            throw new ValidationException($"The user with name {authorizedUser.IdentityName} is not a valid Solrato user. The user is configured as authorized user for " +
                                                          $"the signature with purpose {signatureConfig.Purpose} for the artifact type {signaturesConfig.ArtifactType}.");
                        }
                    }

                    // Create is the purpose ValidateThatStartSignatureIsApplied requires of the
                    // single start signature, so no configured step may use it.
                    if (signatureConfig.Purpose == StartSignaturePurpose)
                    {
                        throw new ValidationException($"The signature purpose {StartSignaturePurpose} may not be used since it is reserved for the start signature. " +
                                                      $"Artifact type {signaturesConfig.ArtifactType}.");
                    }
                }
            }
        }

        /// <summary>
        /// Adds/Updates if already present.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        public void AddOrUpdateSignatures(Signatures signatures)
        {
            // A flow is identified by artifact type, id and version number together.
            var existingSignature = OpenSignatures(signatures.ArtifactType, signatures.ArtifactId, signatures.ArtifactVersionNumber);

            if (existingSignature == null)
            {
                // New flow: the incoming object and its applied signatures are staged as they are.
                _context.Signatures.Add(signatures);
            }
            else
            {
                // Merge applied signatures
                foreach (var appliedSignature in signatures.AppliedSignatures)
                {
                    // Merging compares Id only; incoming applied signatures whose Id already
                    // exists are ignored, and nothing else on the existing Signatures is updated.
                    if (!existingSignature.AppliedSignatures.Any(s => s.Id == appliedSignature.Id))
                    {
                        // Repointing the parent makes the new row belong to the tracked Signatures
                        // rather than to the incoming object.
                        appliedSignature.Signatures = existingSignature;
                        existingSignature.AppliedSignatures.Add(appliedSignature);
                    }
                }
            }
        }

        /// <summary>
        /// Open the signature config of an artifact type.
        /// </summary>
        /// <param name="artifactType">The type of the artifact.</param>
        public SignaturesConfig OpenSignaturesConfig(ArtifactType artifactType)
        {
            // SingleOrDefault throws if more than one config exists for the type and returns null
            // when none does; the Include pulls each step's authorized users in the same query.
            var result = ContextExceptionHandling.CatchKnownExceptions(() => _context.SignaturesConfig
                    .Where(e => e.ArtifactType == artifactType))
                .Include(u => u.SignatureConfigs.Select(v => v.AuthorizedUsers))
                .SingleOrDefault();

            if (result != null)
            {
                // Steps are reordered by OrderIndex in memory, so callers and the validation
                // methods see them in workflow order.
                result.SignatureConfigs = result.SignatureConfigs.OrderBy(s => s.OrderIndex).ToList();
            }

            return result;
        }

        /// <summary>
        /// Gets the authorized and non-applied signature configurations for a specific artifact.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        public IEnumerable<SignatureConfig> GetAvailableSignatureConfigs(Signatures signatures)
        {
            // All steps of the artifact type are loaded once, sorted by OrderIndex, and each is
            // then tested in memory against the applied signatures.
            var signatureConfigsForArtifact = _context.SignatureConfig.Where(s => s.SignaturesConfig.ArtifactType == signatures.ArtifactType).Include(u => u.AuthorizedUsers).OrderBy(s => s.OrderIndex).ToList();

            return signatureConfigsForArtifact.Where(signatureConfig => IsAvailableSignatureConfig(signatureConfig, signatureConfigsForArtifact, signatures)).ToList();
        }

        private static bool IsAvailableSignatureConfig(SignatureConfig signatureConfig, List<SignatureConfig> signatureConfigsForArtifact, Signatures signatures)
        {
            // A step is available either as a Review whose purpose is not applied yet or as the
            // Approve once every Review is applied; with Review A, Review B, Approve C and only A
            // applied, only B is returned, and with A and B applied only C.
            return IsUnAppliedReviewSignature(signatureConfig, signatures) || IsApproveAvailable(signatureConfig, signatureConfigsForArtifact, signatures);
        }

        private static bool IsUnAppliedReviewSignature(SignatureConfig signatureConfig, Signatures signatures)
        {
            // Reviews do not wait for one another, so any unapplied Review step is available
            // whatever its OrderIndex.
            return signatureConfig.SignatureType == SignatureType.Review && !IsSignatureApplied(signatureConfig, signatures);
        }

        private static bool IsApproveAvailable(SignatureConfig signatureConfig, List<SignatureConfig> signatureConfigsForArticact, Signatures signatures)
        {
            if (signatureConfig.SignatureType != SignatureType.Approve)
            {
                return false;
            }

            // Takes the first Approve config of the artifact type; ValidateSignaturesConfig allows
            // at most one.
            var approveSignatureConfig = signatureConfigsForArticact.First(c => c.SignatureType == SignatureType.Approve);
            return IsAllReviewSignaturesApplied(signatureConfigsForArticact, signatures) && !IsSignatureApplied(approveSignatureConfig, signatures);
        }

        private static bool IsAllReviewSignaturesApplied(IEnumerable<SignatureConfig> signatureConfigs, Signatures signatures)
        {
            // With no Review steps configured, All returns true, so the Approve step is available
            // at once.
            return signatureConfigs.Where(c => c.SignatureType == SignatureType.Review).All(reviewSignatureConfig => IsSignatureApplied(reviewSignatureConfig, signatures));
        }

        private static bool IsSignatureApplied(SignatureConfig signatureConfig, Signatures signatures)
        {
            // Matching is by Purpose only, whatever the applied signature's type or decision, so a
            // rejected signature also counts as applied.
            return signatures.AppliedSignatures.Any(a => a.Purpose == signatureConfig.Purpose);
        }

        /// <summary>
        /// Open signatures.
        /// </summary>
        /// <param name="artifactType">Type of the artifact.</param>
        /// <param name="artifactId">The artifact identifier.</param>
        /// <param name="artifactVersionNumber">The artifact version number.</param>
        public Signatures OpenSignatures(ArtifactType artifactType, Guid artifactId, int? artifactVersionNumber)
        {
            // Eagerly load signature users
            _context.SolratoUsers.Where(
                u => u.SignaturesSignedBy.Any(
                    a => a.Signatures.ArtifactType == artifactType
                         && a.Signatures.ArtifactId == artifactId
                         && a.Signatures.ArtifactVersionNumber == artifactVersionNumber)).ToList();

            // Eagerly load signatures
            _context.Signature.Where(s => s.Signatures.ArtifactType == artifactType
                                               && s.Signatures.ArtifactId == artifactId
                                               && s.Signatures.ArtifactVersionNumber == artifactVersionNumber).ToList();

            // The two queries above discard their lists, but the loaded users and Signature rows
            // stay tracked by the context, so Entity Framework's relationship fix-up fills
            // AppliedSignatures and each entry's signer on the Signatures found here;
            // FirstOrDefault returns null when no flow exists.
            var result = ContextExceptionHandling.CatchKnownExceptions(() => _context.Signatures.FirstOrDefault(e => e.ArtifactType == artifactType
                                                                                                                     && e.ArtifactId == artifactId
                                                                                                                     && e.ArtifactVersionNumber == artifactVersionNumber));

            if (result != null)
            {
                // Applied signatures are reordered by SignatureDate, oldest first, and the sorted
                // list is assigned back to the entity.
                result.AppliedSignatures = result.AppliedSignatures.OrderBy(s => s.SignatureDate).ToList();
            }

            return result;
        }

        /// <summary>
        /// Get signatures for all versions of an artifact identified by the artifact id.
        /// </summary>
        /// <param name="artifactType">Type of the artifact.</param>
        /// <param name="artifactId">The artifact identifier.</param>
        public IEnumerable<Signatures> OpenSignaturesForAllVersions(ArtifactType artifactType, Guid artifactId)
        {
            // Eagerly load signature users
            _context.SolratoUsers.Where(
                u => u.SignaturesSignedBy.Any(
                    a => a.Signatures.ArtifactType == artifactType
                         && a.Signatures.ArtifactId == artifactId)).ToList();

            // Eagerly load signatures
            _context.Signature.Where(s => s.Signatures.ArtifactType == artifactType
                                               && s.Signatures.ArtifactId == artifactId).ToList();

            // As in OpenSignatures, the preloaded users and Signature rows fill each version's
            // navigation properties; the loop below enumerates this query to sort every version's
            // applied signatures by date.
            var result = ContextExceptionHandling.CatchKnownExceptions(() => _context.Signatures
                .Where(e => e.ArtifactType == artifactType && e.ArtifactId == artifactId));

            foreach (var item in result)
            {
                item.AppliedSignatures = item.AppliedSignatures.OrderBy(s => s.SignatureDate).ToList();
            }

            return result;
        }

        /// <summary>
        /// Checks if there are any started signatures in the store, identified by artifact and version.
        /// </summary>
        /// <param name="artifactId">The id of the identified artifact.</param>
        /// <param name="artifactVersion">The artifact version.</param>
        public bool IsStartedSignatureArtifact(Guid artifactId, int? artifactVersion)
        {
            // Any Signatures row for this id and version counts as started, whatever its artifact
            // type or applied signatures.
            return _context.Signatures.Any(e => e.ArtifactId == artifactId && e.ArtifactVersionNumber == artifactVersion);
        }

        private IEnumerable<Signatures> ActiveSignaturesAll()
        {
            // A flow is listed when its artifact id and version appear either as an evaluation
            // data version or as a published procedure version, and none of its applied signatures
            // is an Approve or a rejected decision; the Include brings applied signatures and
            // their signers in the same query.
            var result = ContextExceptionHandling.CatchKnownExceptions(() => _context.Signatures
                .Where(e => (_context.EvaluationDataVersion.Any(x => x.EvaluationId == e.ArtifactId && x.VersionNumber == e.ArtifactVersionNumber)
                             || _context.PublishedVersions.Any(p => p.PublishedProcedureId == e.ArtifactId && p.VersionNumber == e.ArtifactVersionNumber))
                            && e.AppliedSignatures
                    .All(s => s.SignatureType != SignatureType.Approve &&
                              s.SignatureDecision != SignatureDecisionDal.Rejected))
                .Include(s => s.AppliedSignatures.Select(a => a.SignedByUser))
                .ToList());

            return result;
        }

        public IEnumerable<SignaturesWithAvailableConfigurationsDal> ActiveSignatures()
        {
            var signatures = ActiveSignaturesAll();

            // GetAvailableSignatureConfigs runs one query per flow, and flows with no available
            // step are dropped, for example a flow whose Review steps are all applied while its
            // type has no Approve step.
            return signatures.Select(s => new SignaturesWithAvailableConfigurationsDal(s, GetAvailableSignatureConfigs(s))).ToList()
                .Where(s => s.AvailableConfigs.Any()).ToList();
        }

        /// <summary>
        /// Checks if there are any active Signatures in the store.
        /// </summary>
        public bool IsActiveSignatureArtifact(Guid artifactId)
        {
            // Only the highest version number of the artifact is considered, across all artifact
            // types sharing this id.
            Signatures latestVersion = GetLatestArtifactVersion(artifactId);
            if (latestVersion == null)
            {
                return false;
            }

            // All is true on an empty collection, so a latest version with no applied signatures
            // counts as active; an Approve or any rejection ends it.
            return latestVersion.AppliedSignatures.All(s =>
                s.SignatureType != SignatureType.Approve && s.SignatureDecision != SignatureDecisionDal.Rejected);
        }

        private bool IsReviewSignatureAlreadyApplied(Signatures signatures, Signature signatureToApply)
        {
            // Only Review signatures are checked for repeats; every other type returns false.
            if (signatureToApply.SignatureType != SignatureType.Review)
            {
                return false;
            }
     
            // Null when the artifact has no Signatures yet, so a first signature is never a
            // repeat.
            if (signatures == null)
            {
                return false;
            }
      
            // Matches on purpose among Review entries of the version passed in, which
            // ValidateApplySignature supplies as the artifact's latest version.
            return signatures.AppliedSignatures.Any(s => 
                s.SignatureType == SignatureType.Review && s.Purpose == signatureToApply.Purpose);
        }

        private static bool IsApproveBeforeAllReviewSignaturesAreApplied(SignaturesConfig signatureConfigs, Signatures signatures, Signature signatureToApply)
        {
            if (signatureToApply.SignatureType != SignatureType.Approve)
            {
                return false;
            }

            // result stays true only while every Review purpose is found among the applied
            // signatures, and the method returns its negation; for example, Reviews A and B with
            // only A applied give true for the method.
            var result = true;
            // With no Signatures yet the method returns false, so this check does not block an
            // Approve.
            if (signatures == null)
            {
                return false;
            }

            foreach (var signatureConfig in signatureConfigs.SignatureConfigs.Where(c => c.SignatureType == SignatureType.Review))
            {
                result = result && signatures.AppliedSignatures.Any(s => s.Purpose == signatureConfig.Purpose);
            }

            return !result;
        }

        /// <summary>
        /// Checks if all signatures have been applied for an artifact.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        public bool IsCompletedSignatureArtifact(Signatures signatures)
        {
            if (signatures == null)
            {
                return false;
            }

            // A flow is complete once it holds an Approve signature or any rejected decision; the
            // query runs in memory over the already loaded collection.
            var result = ContextExceptionHandling.CatchKnownExceptions(() => signatures.AppliedSignatures
                .Any(s => s.SignatureType == SignatureType.Approve ||
                          s.SignatureDecision == SignatureDecisionDal.Rejected));

            return result;
        }

        /// <summary>
        /// Get approved date of artifacts which are completed and approved
        /// </summary>
        /// <param name="artifactId">artifact id</param>
        public DateTime? GetArtifactApprovedDate(Guid artifactId)
        {
            Signatures latestVersion = GetLatestArtifactVersion(artifactId);
            if (latestVersion == null)
            {
                return null;
            }

            // Takes the first Approve entry, or null if the latest version has none.
            var approvedSignature = ContextExceptionHandling.CatchKnownExceptions(() => latestVersion.AppliedSignatures
                .FirstOrDefault(s => s.SignatureType == SignatureType.Approve));

            // SignatureDate is a DateTimeOffset; DateTime drops its offset and keeps the clock
            // time as recorded.
            return approvedSignature?.SignatureDate.DateTime;
        }

        private Signatures GetLatestArtifactVersion(Guid artifactId)
        {
            // The Include loads applied signatures so callers can inspect them without further
            // queries; versions are sorted in the database, highest number first.
            var allArtifactVersions =
                _context.Signatures.Where(e => e.ArtifactId == artifactId).Include(x => x.AppliedSignatures);
            var latestVersion =
                ContextExceptionHandling.CatchKnownExceptions(() => allArtifactVersions
                .OrderByDescending(v => v.ArtifactVersionNumber).FirstOrDefault());
            return latestVersion;
        }

        /// <summary>
        /// Checks if any active signatures have been rejected.
        /// </summary>
        /// <param name="artifactId">The artifact id</param>
        /// <param name="artifactVersion">The artifact version (null if current version).</param>
        public bool IsRejectedSignatureArtifact(Guid artifactId, int? artifactVersion)
        {
            // True when the given version has at least one rejected applied signature, under any
            // artifact type.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context
                .Signatures.Any(e => e.ArtifactId == artifactId &&
                                     e.ArtifactVersionNumber == artifactVersion &&
                                     e.AppliedSignatures.Any(s => s.SignatureDecision == SignatureDecisionDal.Rejected)));
        }

        /// <summary>
        /// Validates the configuration for starting of signatures.
        /// </summary>
        /// <param name="signatures">The start signatures.</param>
        public void ValidateStartSignatures(Signatures signatures)
        {
            // Order of checks: configuration must exist and be enabled, then the artifact's latest
            // version must not be active, then this exact version must not already have a flow.
            SignaturesConfig defaultSignaturesConfig = OpenSignaturesConfig(signatures.ArtifactType);
            ValidateSignatureConfigEnabled(signatures.ArtifactType, defaultSignaturesConfig);

            // Checks the latest version of the artifact, not necessarily the version being
            // started.
            if (IsActiveSignatureArtifact(signatures.ArtifactId))
            {
                throw new ValidationException($"Signatures are active and must be completed before a new signature flow can be started. Artifact type: '{signatures.ArtifactType}' ID: '{signatures.Id}'.");
            }

            if (IsStartedSignatureArtifact(signatures.ArtifactId, signatures.ArtifactVersionNumber))
            {
                throw new ValidationException($"Signatures already started for artifact of type '{signatures.ArtifactType}' and ID '{signatures.Id}' with version '{signatures.ArtifactVersionNumber}'.");
            }
        }

        public static void ValidateThatStartSignatureIsApplied(Signatures signatures)
        {
            // Exactly one applied signature with purpose Create is required; no entries, or an
            // extra Review next to it, fail.
            if (signatures.AppliedSignatures.Count != 1 || signatures.AppliedSignatures.ElementAt(0).Purpose != StartSignaturePurpose)
            {
                throw new ValidationException($"A single start signature with purpose {StartSignaturePurpose} must be applied for artifact of type '{signatures.ArtifactType}' and ID '{signatures.Id}' with version '{signatures.ArtifactVersionNumber}'.");
            }
        }

        private static void ValidateSignatureConfigEnabled(ArtifactType artifactType, SignaturesConfig signaturesConfig)
        {
            // The null check runs first, so the IsEnabled read below never sees null.
            ValidateSignatureConfigNotNull(artifactType, signaturesConfig);

            if (!signaturesConfig.IsEnabled)
            {
                throw new ValidationException($"Signatures disabled for artifacts of type '{artifactType}'.");
            }
        }

        private static void ValidateSignatureConfigNotNull(ArtifactType artifactType, SignaturesConfig signaturesConfig)
        {
            if (signaturesConfig == null)
            {
                throw new ValidationException($"Signature configuration not present for artifacts of type '{artifactType}'.");
            }
        }

        public void ValidateApplySignature(Signatures signatures, Signature signatureToApply)
        {
            // The signer must be the current user unless IsTestabilityMode is set.
            if (!IsTestabilityMode && signatureToApply.SignedByUser.IdentityName != _currentUserIdentityName)
            {
                throw new ValidationException($"Signatures may only be applied by the currently logged in user '{_currentUserIdentityName}', not by the user '{signatureToApply.SignedByUser.IdentityName}'.");
            }

            var signatureConfigs = OpenSignaturesConfig(signatures.ArtifactType);
            ValidateSignatureConfigNotNull(signatures.ArtifactType, signatureConfigs);

            // Later checks use the artifact's latest version, which may differ from the version
            // carried by signatures.
            var latestVersion = GetLatestArtifactVersion(signatures.ArtifactId);
            // The step must match both purpose and type; for example, a Review with the purpose of
            // an Approve step is refused.
            var signatureConfig =
                signatureConfigs.SignatureConfigs.FirstOrDefault(c => c.Purpose == signatureToApply.Purpose && c.SignatureType == signatureToApply.SignatureType);
            if (signatureConfig == null)
            {
                throw new ValidationException($"The signature of type '{signatureToApply.SignatureType}' and purpose '{signatureToApply.Purpose}' is not configured as a valid signature for the artifact type '{signatures.ArtifactType}'.");
            }

            // All on an empty list is true, so a step with no authorized users refuses every
            // signer.
            if (signatureConfig.AuthorizedUsers.All(u => signatureToApply.SignedByUser.IdentityName != u.IdentityName))
            {
                throw new ValidationException($"The user '{signatureToApply.SignedByUser}' is not authorized to perform the '{signatureToApply.SignatureType}' signature with purpose '{signatureToApply.Purpose}' for the artifact type '{signatures.ArtifactType}'.");
            }

            // A null latest version passes this check and the next two.
            if (IsCompletedSignatureArtifact(latestVersion))
            {
                throw new ValidationException("This " + RecordNameFromArtifact(signatures.ArtifactType) + " has already been signed.");
            }

            if (IsReviewSignatureAlreadyApplied(latestVersion, signatureToApply))
            {
                throw new ValidationException("This " + RecordNameFromArtifact(signatures.ArtifactType) + " has already been signed for review.");
            }

            // Compares with all configured Review steps, not only those already applied, so any
            // skipped Review blocks the Approve.
            if (IsApproveBeforeAllReviewSignaturesAreApplied(signatureConfigs, latestVersion, signatureToApply))
            {
                throw new ValidationException(
                    $"Not allowed to apply approve signature before all review signatures are applied on artifact of type '{signatures.ArtifactType}' and ID={signatures.ArtifactId}.");
            }
        }

        /// <summary>
        /// Used to word the user-facing messages above; types other than these two give none.
        /// </summary>
        public string RecordNameFromArtifact(ArtifactType type)
        {
            if (type == ArtifactType.EvaluationVersion)
            {
                return "evaluation";
            }
            if (type == ArtifactType.RegulatedProcedureVersion)
            {
                return "procedure";
            }

            return "none";
        }

        /// <summary>
        /// Get user with a specific identity name.
        /// </summary>
        /// <param name="identityName">The identity name.</param>
        public SolratoUser GetUser(string identityName)
        {
            // Single throws when no user, or more than one, has this identity name.
            return _context.SolratoUsers.Single(u => u.IdentityName == identityName);
        }

        /// <summary>
        /// Get all solrato users.
        /// </summary>
        public IEnumerable<SolratoUser> GetAllUsers()
        {
            return _context.SolratoUsers.ToList();
        }

        /// <summary>
        /// Save changes
        /// </summary>
        /// <exception>Edm.Validation.ValidationException</exception>
        /// <exception>DbUpdateException</exception>
        /// <exception>DbEntityValidationException</exception>
        public void Save()
        {
            // Commits every staged add, remove and merge in one SaveChanges call.
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Called with false there is nothing to release; this class declares no finalizer.
            if (!disposing) return;
            if (_context == null) return;

            _context.Dispose();
            // Clearing the field makes a second Dispose return early.
            _context = null;
        }
    }
}
