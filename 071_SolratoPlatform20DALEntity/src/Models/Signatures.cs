/*
 * Groups the signatures applied to one artifact, identified by its id and type;
 * ArtifactVersionNumber may be null; the constructor starts the list empty.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Signatures
    {
        public Signatures()
        {
            AppliedSignatures = new List<Signature>();
        }

        public Guid Id { get; set; }
        public Guid ArtifactId { get; set; }
        public int? ArtifactVersionNumber { get; set; }
        public ArtifactType ArtifactType { get; set; }
        public virtual ICollection<Signature> AppliedSignatures { get; set; }
    }
}
