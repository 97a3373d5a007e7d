/*
 * Answers every query as if no signatures exist: each item reports status None and an empty list
 * of applied signatures, and disposing does nothing.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    /// <summary>
    /// Returns basic non-GxP information about Part 11 artifact signatures.
    /// </summary>
    public class ArtifactSignatureNonGxPDataProvider : IArtifactSignatureDataProvider, IDisposable
    {
        public IEnumerable<AppliedSignature> AppliedSignatures(IBrowseDataItem browseDataItem)
        {
            return new List<AppliedSignature>();
        }

        /// <summary>
        /// This returns None even for draft evaluations, which the GxP provider reports as Draft.
        /// </summary>
        public ArtifactStatus ArtifactStatus(IBrowseDataItem browseDataItem)
        {
            return AssayManagement.Interfaces.ArtifactStatus.None;
        }
        
        public void Dispose()
        {
        }
    }
}
