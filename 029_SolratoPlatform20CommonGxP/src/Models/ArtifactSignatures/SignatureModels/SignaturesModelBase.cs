/*
 * Holds the signature record for one artifact version: an id, the artifact id, an optional version
 * number and the signatures applied so far. Approval and rejection states are derived from that
 * list. The evaluation and procedure subclasses only give ArtifactId a type-specific name, and
 * callers test their type to tell the two artifact kinds apart. Each subclass offers a
 * CreateWithNewId factory that generates the record id, and a public constructor that takes an
 * existing id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    public abstract class SignaturesModelBase
    {
        protected SignaturesModelBase(Guid artifactId)
            :this(SequentialGuidGenerator.NewSequentialGuid(), artifactId, null)
        {
        }

        protected SignaturesModelBase(Guid artifactId, int? artifactVersionNumber)
            : this(SequentialGuidGenerator.NewSequentialGuid(), artifactId, artifactVersionNumber)
        {
        }

        /// <summary>
        /// Starts with an empty list so callers can add signatures straight after construction, as
        /// the workflow start does.
        /// </summary>
        protected SignaturesModelBase(Guid id, Guid artifactId, int? artifactVersionNumber)
        {
            Id = id;
            ArtifactId = artifactId;
            ArtifactVersionNumber = artifactVersionNumber;
            AppliedSignatures = new List<SignatureModelBase>();
        }

        public Guid Id { get; }

        public Guid ArtifactId { get; }

        public int? ArtifactVersionNumber { get; }

        public List<SignatureModelBase> AppliedSignatures { get; set; }

        /// <summary>
        /// Only an accepted ApproveSignatureModel counts; an accepted review signature does not
        /// approve the record.
        /// </summary>
        public bool IsApproved => AppliedSignatures.Any(s => (s is ApproveSignatureModel) && (s.Decision == SignatureDecision.Accepted));

        /// <summary>
        /// Any rejected signature of either kind counts. A record can therefore be approved and
        /// rejected at once, for example one accepted approval plus one rejected review.
        /// </summary>
        public bool IsRejected => AppliedSignatures.Any(s => s.Decision == SignatureDecision.Rejected);
    }

    public class EvaluationSignaturesModel : SignaturesModelBase
    {
        public Guid EvaluationId => ArtifactId;

        public static EvaluationSignaturesModel CreateWithNewId(Guid evaluationId, int? artifactVersionNumber)
        {
            return new EvaluationSignaturesModel(evaluationId, artifactVersionNumber);
        }

        private EvaluationSignaturesModel(Guid evaluationId, int? artifactVersionNumber)
            :base(evaluationId, artifactVersionNumber)
        {
        }

        public EvaluationSignaturesModel(Guid id, Guid evaluationId, int? artifactVersionNumber) : base(id, evaluationId, artifactVersionNumber)
        {
        }
    }

    public class ProcedureSignaturesModel : SignaturesModelBase
    {
        public Guid PublishedVersionId => ArtifactId;

        public static ProcedureSignaturesModel CreateWithNewId(Guid publishedVersionId, int? artifactVersionNumber)
        {
            return new ProcedureSignaturesModel(publishedVersionId, artifactVersionNumber);
        }

        private ProcedureSignaturesModel(Guid publishedVersionId, int? artifactVersionNumber)
            :base(publishedVersionId, artifactVersionNumber)
        {
        }

        public ProcedureSignaturesModel(Guid id, Guid publishedVersionId, int? artifactVersionNumber) : base(id, publishedVersionId, artifactVersionNumber)
        {
        }
    }
}
