/*
 * Holds the shared state of one signature slot: an immutable Id, either restored or taken from
 * SequentialGuidGenerator, a Purpose, and an AuthorizedUsers list that no constructor initialises,
 * so it starts null.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public abstract class SignatureConfigModelBase
    {
        protected SignatureConfigModelBase() : this(SequentialGuidGenerator.NewSequentialGuid()) { }

        protected SignatureConfigModelBase(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public string Purpose { get; set; }

        public List<SignatureUser> AuthorizedUsers { get; set; }
    }
}
