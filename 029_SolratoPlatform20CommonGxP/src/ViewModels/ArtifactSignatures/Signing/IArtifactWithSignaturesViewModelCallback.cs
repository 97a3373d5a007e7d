/*
 * Lets an artifact-signatures view model tell its owner that a signature was applied or that a
 * refresh is needed.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public interface IArtifactWithSignaturesViewModelCallback
    {
        void SignatureApplied();
        void Refresh();
    }
}
