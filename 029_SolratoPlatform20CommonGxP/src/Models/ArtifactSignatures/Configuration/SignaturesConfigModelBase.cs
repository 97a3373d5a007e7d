/*
 * Base for an ordered list of signature configurations in which the single Approve entry sits
 * last, with review entries added, removed and reordered in front of it. Every edit changes
 * SignatureConfigs in place. The Approve entry can be neither removed nor moved, and the move
 * checks keep review entries from passing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public abstract class SignaturesConfigModelBase
    {
        protected SignaturesConfigModelBase() : this(SequentialGuidGenerator.NewSequentialGuid()) { }

        protected SignaturesConfigModelBase(Guid id)
        {
            Id = id;
            SignatureConfigs = new List<SignatureConfigModelBase>();
        }

        public Guid Id { get; }

        public bool IsEnabled { get; set; }

        public List<SignatureConfigModelBase> SignatureConfigs { get; set; }

        public void AddReviewSignatureConfig(string purpose, List<SignatureUser> authorizedUsers)
        {
            // An empty purpose also raises ArgumentNullException, and uniqueness below uses
            // case-sensitive string equality.
            if (string.IsNullOrEmpty(purpose))
            {
                throw new ArgumentNullException(nameof(purpose), "The Purpose may not be null or empty.");
            }
            if (SignatureConfigs.Any(c => c.Purpose == purpose))
            {
                throw new ArgumentException("The purpose must be unique.");
            }

            var reviewConfig = ReviewSignatureConfigModel.CreateWithNewId();
            reviewConfig.Purpose = purpose;
            reviewConfig.AuthorizedUsers = authorizedUsers;

            // Single throws if there is no Approve entry or more than one. New reviews go just
            // before it: for [R1, R2, Approve] the Approve index is 2, so adding R3 gives [R1, R2,
            // R3, Approve]. The authorizedUsers list is stored by reference, not copied.
            var approveConfig = SignatureConfigs.Single(c => c is ApproveSignatureConfigModel);
            var approvalSignatureIndex = SignatureConfigs.IndexOf(approveConfig);
            SignatureConfigs.Insert(approvalSignatureIndex, reviewConfig);
        }

        public void RemoveReviewSignature(SignatureConfigModelBase signatureConfig)
        {
            if (signatureConfig is ApproveSignatureConfigModel)
            {
                throw new InvalidOperationException("The Approve signature configuration may not be removed.");
            }
            // Removing an entry that is not in the list does nothing.
            SignatureConfigs.Remove(signatureConfig);
        }

        public void MoveReviewSignatureBefore(SignatureConfigModelBase signatureConfig)
        {
            MoveReviewSignature(signatureConfig, true);
        }

        public void MoveReviewSignatureAfter(SignatureConfigModelBase signatureConfig)
        {
            MoveReviewSignature(signatureConfig, false);
        }

        private void MoveReviewSignature(SignatureConfigModelBase signatureConfig, bool isMoveBefore)
        {
            if (signatureConfig is ApproveSignatureConfigModel)
            {
                throw new InvalidOperationException("The Approve signature may not be moved.");
            }

            // The Approve check above runs first, so Approve throws; a review move that is not
            // possible returns silently instead of throwing.
            if (isMoveBefore && !IsMoveReviewSignatureBeforePossible(signatureConfig))
                return;

            if (!isMoveBefore && !IsMoveReviewSignatureAfterPossible(signatureConfig))
                return;

            // Removing and then inserting at index plus or minus one swaps the entry with its
            // neighbour. For [R1, R2, R3, Approve], moving R1 after gives new index 1; the removal
            // leaves [R2, R3, Approve], and the insert yields [R2, R1, R3, Approve].
            var signatureIndex = SignatureConfigs.IndexOf(signatureConfig);
            var newIndex = isMoveBefore ? signatureIndex - 1 : signatureIndex + 1;
            SignatureConfigs.Remove(signatureConfig);
            SignatureConfigs.Insert(newIndex, signatureConfig);
        }

        public bool IsMoveReviewSignatureBeforePossible(SignatureConfigModelBase signatureConfig)
        {
            return SignatureConfigs.IndexOf(signatureConfig) != 0;
        }

        public bool IsMoveReviewSignatureAfterPossible(SignatureConfigModelBase signatureConfig)
        {
            // With [R1, R2, R3, Approve], Count - 2 is 2, so R1 and R2 may move after. R3 may not,
            // because it would pass Approve, and Approve itself may not.
            return SignatureConfigs.IndexOf(signatureConfig) < (SignatureConfigs.Count - 2); //two last config items are not checked
        }
    }
}
