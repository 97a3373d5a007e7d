/*
 * ArtifactStatus lists the signature states an item can have, with None as the default;
 * implementations give each browse item's status and applied signatures and are disposable.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;

namespace Solrato.Platform20.Common.AssayManagement.Interfaces
{
    public enum ArtifactStatus
    {
        None,
        Draft,
        PendingSignature,
        Released,
        Rejected
    }
    
    public interface IArtifactSignatureDataProvider : IDisposable
    {
        ArtifactStatus ArtifactStatus(IBrowseDataItem browseDataItem);
        IEnumerable<AppliedSignature> AppliedSignatures(IBrowseDataItem browseDataItem);
    }
}
