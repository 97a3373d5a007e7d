/*
 * Holds the detail rows and signatures for one version in the history view, wrapping each applied
 * signature in a SignatureViewModel.
 */
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.GxP.ViewModels.VersionHistory
{
    public class HistoryVersionDetailsAndSignaturesViewModel : PropertyChangedNotifier
    {
        public List<DetailItem> VersionDetails { get; }

        public bool HaveSignatures => Signatures.Any();

        /// <summary>
        /// The heading follows HaveSignatures, so an empty signature list reads "No signatures".
        /// </summary>
        public string SignaturesHeading => (HaveSignatures ? "Signatures" : "No signatures" );

        public IEnumerable<SignatureViewModel> Signatures { get; }

        public HistoryVersionDetailsAndSignaturesViewModel(List<DetailItem> versionDetails, IEnumerable<AppliedSignature> signatures)
        {
            VersionDetails = versionDetails;
            // Select is lazy, so new SignatureViewModel objects are built on every enumeration,
            // including each HaveSignatures check.
            Signatures = signatures.Select(s => new SignatureViewModel(s));
        }
    }
}
