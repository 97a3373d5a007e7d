/*
 * Gives each published version of a procedure a display status and a display effective date. For
 * each version it asks ArtifactSignatureService about that procedure's signature state. The
 * service is created from a connection string and user name, or from an existing context with an
 * empty user name, and this object disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class PublishedProcedureVersionStatusService : IDisposable
    {
        private readonly ArtifactSignatureService _artifactSignatureService;

        public PublishedProcedureVersionStatusService(string connectionString, string currentUserIdentityName)
        {
            _artifactSignatureService = new ArtifactSignatureService(connectionString, currentUserIdentityName);
        }

        public PublishedProcedureVersionStatusService(DatabaseContext context)
        {
            _artifactSignatureService = new ArtifactSignatureService(context, "");
        }

        /// <summary>
        /// The list is expected in ascending version order and is walked newest first. Only the
        /// first version in that walk with an active signature, and the first with a rejected
        /// signature, gets that status. Only one version can become Pending or Active.
        /// </summary>
        public void SetPublishedVersionStatus(ICollection<PublishedVersion> publishedVersions)
        {
            // These flags carry state across the walk. Each one records that a newer version has
            // already received a status, so older versions cannot receive it as well.
            var isAvailableOrFutureSet = false;
            var existsPublishedAndApproved = false;
            var existsActiveSignatureProcedure = false;
            var existsRejectedSignatureProcedure = false;

            // Dates are compared by calendar day, so the time of day does not matter.
            var today = DateTimeOffset.Now.Date;
            // order descending
            foreach (var publishedVersion in publishedVersions.Reverse())
            {
                // A cancelled version becomes Withdrawn, and every later past or future-dated
                // version in the walk becomes Inactive.
                if (publishedVersion.Status == PublishedStatus.Cancelled)
                {
                    existsPublishedAndApproved = true;
                    publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Withdrawn;
                }
                else if (!existsActiveSignatureProcedure && _artifactSignatureService.IsActiveSignatureArtifact(publishedVersion.PublishedProcedureId))
                {
                    existsActiveSignatureProcedure = true;
                    publishedVersion.PublishedVersionStatus = PublishedVersionStatus.PendingSignature;
                }
                else if (!existsRejectedSignatureProcedure && _artifactSignatureService.IsRejectedSignatureArtifact(publishedVersion.PublishedProcedureId, publishedVersion.VersionNumber))
                {
                    existsRejectedSignatureProcedure = true;
                    publishedVersion.PublishedVersionStatus = PublishedVersionStatus.RejectedSignature;
                }
                else if (publishedVersion.EffectiveDate.Date > today)
                {
                    if (existsPublishedAndApproved)
                    {
                        publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                    }
                    else if (isAvailableOrFutureSet)
                    {
                        publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                    }
                    else
                    {
                        publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Pending;
                    }
                }
                else if (publishedVersion.EffectiveDate.Date <= today)
                {
                    // Once a cancelled version has been seen, every older past-dated version is
                    // Inactive. Example: v1 past, v2 cancelled, v3 past gives v3 Active, v2
                    // Withdrawn and v1 Inactive.
                    if (existsPublishedAndApproved)
                    {
                        publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                    }
                    else if (!isAvailableOrFutureSet)
                    {
                        isAvailableOrFutureSet = true;
                        publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Active;
                    }
                    else
                    {
                        publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                    }
                }
                else
                {
                    publishedVersion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                }

                // This is checked again for every version, whatever status it was given above. So
                // any version with a rejected signature loses its display date, even one that got
                // a different status.
                var isArtifactRejected = _artifactSignatureService.IsRejectedSignatureArtifact(publishedVersion.PublishedProcedureId, publishedVersion.VersionNumber);
                var dateApproved = _artifactSignatureService.GetArtifactApprovedDate(publishedVersion.PublishedProcedureId);

                if (isArtifactRejected)
                {
                    publishedVersion.EffectiveDateDisplayValue = null;
                }
                else if (dateApproved != null)
                {
                    DateTimeOffset? dateApprovedAsDateTimeOffset = dateApproved;
                    if (dateApprovedAsDateTimeOffset > publishedVersion.EffectiveDate)
                    {
                        publishedVersion.EffectiveDateDisplayValue = dateApprovedAsDateTimeOffset;
                    }
                    else
                    {
                        publishedVersion.EffectiveDateDisplayValue = publishedVersion.EffectiveDate;
                    }
                }
                else
                {
                    publishedVersion.EffectiveDateDisplayValue = publishedVersion.EffectiveDate;
                }
            }
        }

        public bool IsActiveSignatureProcedure(Guid artifactId)
        {
            return _artifactSignatureService.IsActiveSignatureArtifact(artifactId);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _artifactSignatureService?.Dispose();
        }
    }
}
