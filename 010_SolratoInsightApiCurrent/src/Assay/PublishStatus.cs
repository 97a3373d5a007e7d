/*
 * Seven states of a published procedure version, with None as 0.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public enum PublishStatus
    {
        None,
        Inactive,
        Active,
        PendingDate,
        Withdrawn,
        PendingSignature,
        RejectedSignature,
    }
}
