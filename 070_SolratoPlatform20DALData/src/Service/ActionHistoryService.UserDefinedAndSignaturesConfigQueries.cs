/*
 * Appends user-defined and signature-configuration audit entries to a merged action-history query
 * by projecting each into the shared ActionHistoryResult shape. Each projection fills only the
 * fields its source carries and sets the rest to null, false, default or an empty Guid. It also
 * finds the matching user by identity name inside the query. Both methods only build and return a
 * new query, so nothing runs until the caller enumerates the result.
 */
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        #region Concat
        /// <summary>
        /// User-defined entries become Created events of item type UserDefined. Their Details text
        /// goes to AfterValue, and Instrument and Chip carry over unchanged.
        /// </summary>
        private IQueryable<ActionHistoryResult> ConcatUserDefinedQuery(IQueryable<ActionHistoryResult> mergedQuery,
            IQueryable<ActionHistoryUserDefined> userDefinedQuery)
        {
            // User is filled by a subquery inside the projection that takes the first SolratoUsers
            // row with the same IdentityName, so an entry with no matching user gets a null User.
            // Concat keeps every row, including duplicates already in mergedQuery.
            return mergedQuery.Concat(userDefinedQuery.Select(e => new ActionHistoryResult()
            {
                RunType = default,
                Name = default,
                ItemId = new Guid(),
                ItemType = AuditResultItemType.UserDefined,
                EventType = AuditEventResultType.Created,
                Time = e.Time,
                BeforeValue = null,
                AfterValue = e.Details,
                BeforeFolderId = null,
                AfterFolderId = null,
                IdentityName = e.IdentityName,
                BeforeFolderPath = null,
                AfterFolderPath = null,
                ActivityHistory = null,
                Instrument = e.Instrument,
                Chip = e.Chip,
                UnDockedChip = null,
                MethodTemplateType = null,
                IsGxpMode = false,
                VersionNumber = null,
                IsDraft = false,
                IsImported = false,
                User = _context.SolratoUsers
                    .FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null
            }));
        }

        /// <summary>
        /// Signature-setting entries become UpdateDefinition events of item type SignatureSetting,
        /// with Comment placed in AfterValue.
        /// </summary>
        private IQueryable<ActionHistoryResult> ConcatSignaturesConfigQuery(IQueryable<ActionHistoryResult> mergedQuery,
            IQueryable<ActionHistorySignaturesConfig> signaturesConfigQuery)
        {
            // A null query means there are no signature rows to add, so the merged query passes
            // through unchanged.
            if (signaturesConfigQuery == null)
            {
                return mergedQuery;
            }

            // VersionNumber carries the integer value of ArtifactType rather than a version, so an
            // ArtifactType whose underlying value is 3 yields VersionNumber 3.
            return mergedQuery.Concat(signaturesConfigQuery.Select(e => new ActionHistoryResult()
            {
                RunType = default,
                Name = default,
                ItemId = new Guid(),
                ItemType = AuditResultItemType.SignatureSetting,
                EventType = AuditEventResultType.UpdateDefinition,
                Time = e.Time,
                BeforeValue = null,
                AfterValue = e.Comment,
                BeforeFolderId = null,
                AfterFolderId = null,
                IdentityName = e.IdentityName,
                BeforeFolderPath = null,
                AfterFolderPath = null,
                ActivityHistory = null,
                Instrument = null,
                Chip = null,
                UnDockedChip = null,
                MethodTemplateType = null,
                IsGxpMode = false,
                VersionNumber = (int)e.ArtifactType,
                IsDraft = false,
                IsImported = false,
                User = _context.SolratoUsers
                    .FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null
            }));
        }
        #endregion
    }

}
