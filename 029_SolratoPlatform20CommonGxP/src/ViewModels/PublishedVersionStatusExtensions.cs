using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public static class PublishedVersionStatusExtensions
    {
        /// <summary>
        /// Maps each status to the text shown in the version list.
        /// </summary>
        public static string ToDisplayString(this PublishedVersionStatus publishedVersionStatus)
        {
            switch (publishedVersionStatus)
            {
                case PublishedVersionStatus.Draft:
                    return publishedVersionStatus.ToString();
                case PublishedVersionStatus.Current:
                    return publishedVersionStatus.ToString();
                case PublishedVersionStatus.PendingP0:
                    return "Pending date";
                case PublishedVersionStatus.Archived:
                    return publishedVersionStatus.ToString();
                case PublishedVersionStatus.PendingPX:
                    return "Pending signature";
                case PublishedVersionStatus.RejectedPX:
                    return "Rejected";
                default:
                    // A status without a case here throws instead of showing a blank, so a new
                    // enum value needs its own case.
                    throw new ArgumentOutOfRangeException(nameof(publishedVersionStatus), publishedVersionStatus, null);
            }
        }
    }
}
