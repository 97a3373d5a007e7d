/*
 * Maps a published version status to the label shown in the UI. None, Active and Inactive use
 * their enum names, while Pending, PendingSignature and RejectedSignature get fixed wording.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public static class PublishedVersionStatusExtensions
    {
        public static string ToDisplayString(this PublishedVersionStatus publishedVersionStatus)
        {
            switch (publishedVersionStatus)
            {
                case PublishedVersionStatus.None:
                    return publishedVersionStatus.ToString();
                case PublishedVersionStatus.Active:
                    return publishedVersionStatus.ToString();
                case PublishedVersionStatus.Pending:
                    return "Pending date";
                case PublishedVersionStatus.Inactive:
                    return publishedVersionStatus.ToString();
                case PublishedVersionStatus.PendingSignature:
                    return "Pending signature";
                case PublishedVersionStatus.RejectedSignature:
                    return "Rejected";
                default:
                    // Any value outside the six listed cases, such as an integer cast to the enum,
                    // throws instead of showing a blank label.
                    throw new ArgumentOutOfRangeException(nameof(publishedVersionStatus), publishedVersionStatus, null);
            }
        }
    }
}
