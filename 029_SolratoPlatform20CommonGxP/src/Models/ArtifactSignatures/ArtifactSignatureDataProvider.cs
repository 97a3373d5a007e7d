/*
 * Works out an artifact status and a list of applied signatures for browse items from signature
 * records opened through the injected data manager. It also disposes that manager when the
 * provider itself is disposed. ArtifactStatus turns away non-evaluation, draft and non-GxP items
 * before it reads any signatures. AppliedSignatures only skips draft evaluations, and it maps each
 * record it finds into a flat AppliedSignature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    /// <summary>
    /// Provides read-only information about (Part 11) artifact signatures.
    /// </summary>
    public class ArtifactSignatureDataProvider : IArtifactSignatureDataProvider, IDisposable
    {
        /// <summary>
        /// The provider receives this from its constructor and disposes it in Dispose, so the
        /// manager's lifetime ends with this provider's.
        /// </summary>
        private readonly ArtifactSignaturesDataManager _dataManager;

        private bool _isDisposed;

        public ArtifactSignatureDataProvider(ArtifactSignaturesDataManager dataManager)
        {
            _dataManager = dataManager;
        }

        public ArtifactStatus ArtifactStatus(IBrowseDataItem browseDataItem)
        {
            // Only evaluations get a real status: any item that is not an EvaluationBrowseData
            // reports None here, even though AppliedSignatures would still read its records.
            if (!(browseDataItem is EvaluationBrowseData evaluationBrowseData))
            {
                return AssayManagement.Interfaces.ArtifactStatus.None;
            }

            // Draft is checked before the GxP flag, so a draft evaluation reports Draft even when
            // it is not a GxP evaluation.
            if (evaluationBrowseData.IsDraftVersion)
            {
                return AssayManagement.Interfaces.ArtifactStatus.Draft;
            }

            if (!evaluationBrowseData.IsGxPEvaluation)
            {
                return AssayManagement.Interfaces.ArtifactStatus.None;
            }
            
            return SignatureStatus(browseDataItem);
        }

        private ArtifactStatus SignatureStatus(IBrowseDataItem browseDataItem)
        {
            // No signature record counts as Released rather than as an error.
            var signaturesModelBase = _dataManager.OpenSignatures(browseDataItem);
            if (signaturesModelBase == null)
            {
                return AssayManagement.Interfaces.ArtifactStatus.Released;
            }

            // Rejection is checked first and takes precedence over approval, so a rejected
            // artifact never reports PendingSignature.
            if (signaturesModelBase.IsRejected)
            {
                return AssayManagement.Interfaces.ArtifactStatus.Rejected;
            }
            // This is reached only when the record is not rejected, so here "not approved" means
            // the signing is still outstanding.
            if (!signaturesModelBase.IsApproved)
            {
                return AssayManagement.Interfaces.ArtifactStatus.PendingSignature;
            }
            return AssayManagement.Interfaces.ArtifactStatus.Released;
        }

        public IEnumerable<AppliedSignature> AppliedSignatures(IBrowseDataItem browseDataItem)
        {
            // Unlike ArtifactStatus, this filters out only draft evaluations; non-evaluation items
            // and non-GxP evaluations still go to the data manager.
            if (browseDataItem is EvaluationBrowseData {IsDraftVersion: true})
            {
                return new List<AppliedSignature>();
            }
            
            var signaturesModelBase = _dataManager.OpenSignatures(browseDataItem);
            if (signaturesModelBase == null)
            {
                return new List<AppliedSignature>();
            }

            // ToList runs the projection here, not later when the caller enumerates, so each
            // record is mapped once into a new list.
            return signaturesModelBase.AppliedSignatures.Select(CreateAppliedSignature).ToList();
        }

        /// <summary>
        /// Decision is stored as its ToString text, and SignedByUser is dereferenced directly, so a
        /// record without a signing user throws here.
        /// </summary>
        private static AppliedSignature CreateAppliedSignature(SignatureModelBase signature)
        {
            return new AppliedSignature
            {
                Comment = signature.Comment,
                Purpose = signature.Purpose,
                SignatureDate = signature.SignatureDate,
                SignedByUserFullName = signature.SignedByUser.FullName,
                SignedByUserIdentityName = signature.SignedByUser.IdentityName,
                Decision = signature.Decision.ToString()
            };
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is false it returns without setting _isDisposed, so a later Dispose(true)
        /// still releases the data manager; once the flag is set, repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (!disposing)
            {
                return;
            }

            _dataManager?.Dispose();
            _isDisposed = true;
        }
    }
}
