/*
 * Choices for which active signatures to include, judged against the current user.
 */
namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing
{
    public enum ActiveSignaturesFilter
    {
        CurrentUser,
        NotCurrentUser,
        OtherUsers
    }
}
