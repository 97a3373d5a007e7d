/*
 * Choices for the required signatures: none, approval alone, or approval plus one or two reviews.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences
{
    public enum NumberAndTypeOfSignaturesChoice
    {
        None,
        Approve,
        ApproveAndOneReview,
        ApproveAndTwoReview
    }
}
