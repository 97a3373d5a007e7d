/*
 * Defines one applied signature: a fixed Guid identity plus a mutable purpose, comment, decision,
 * date and signer. Two concrete kinds, review and approve, differ only by their type.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    public abstract class SignatureModelBase
    {
        /// <summary>
        /// A fresh signature gets its id from SequentialGuidGenerator; the Guid overload keeps a
        /// supplied id instead.
        /// </summary>
        protected SignatureModelBase()
            :this(SequentialGuidGenerator.NewSequentialGuid())
        {
        }

        protected SignatureModelBase(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public string Purpose { get; set; }

        public string Comment { get; set; }

        public SignatureDecision Decision { get; set; }

        public DateTimeOffset SignatureDate { get; set; }

        public SignatureUser SignedByUser { get; set; }
    }

    public class ReviewSignatureModel : SignatureModelBase
    {
        /// <summary>
        /// The private parameterless constructor forces new instances through this factory, which
        /// also stamps SignatureDate with the current local time. The Guid constructor leaves
        /// SignatureDate at its default.
        /// </summary>
        public static ReviewSignatureModel CreateWithNewId()
        {
            return new ReviewSignatureModel { SignatureDate = DateTimeOffset.Now };
        }

        private ReviewSignatureModel()
        {
        }

        public ReviewSignatureModel(Guid id) : base(id)
        {
        }
    }

    public class ApproveSignatureModel : SignatureModelBase
    {
        public static ApproveSignatureModel CreateWithNewId()
        {
            return new ApproveSignatureModel { SignatureDate = DateTimeOffset.Now };
        }

        private ApproveSignatureModel()
        {
        }

        public ApproveSignatureModel(Guid id) : base(id)
        {
        }
    }
}
