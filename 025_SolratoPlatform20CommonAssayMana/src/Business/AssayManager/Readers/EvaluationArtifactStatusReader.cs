/*
 * Fills in the ArtifactStatus of evaluation browse items by asking an
 * IArtifactSignatureDataProvider about each one. EvaluationReader and SearchReader call it after
 * mapping a page of results, and the items are changed in place.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    internal class EvaluationArtifactStatusReader
    {
        private readonly IArtifactSignatureDataProvider _artifactSignatureDataProvider;

        public EvaluationArtifactStatusReader(IArtifactSignatureDataProvider artifactSignatureDataProvider)
        {
            _artifactSignatureDataProvider = artifactSignatureDataProvider;
        }

        internal void SetArtifactStatus(IEnumerable<EvaluationBrowseData> evaluationList)
        {
            // A null provider skips the loop entirely, so statuses stay as mapped and a lazy input
            // is never enumerated.
            if (_artifactSignatureDataProvider == null)
            {
                return;
            }

            foreach (var evaluation in evaluationList)
            {
                evaluation.ArtifactStatus = _artifactSignatureDataProvider.ArtifactStatus(evaluation);
            }
        }
    }
}
