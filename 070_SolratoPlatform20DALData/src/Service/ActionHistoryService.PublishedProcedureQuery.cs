/*
 * Adds published-procedure audit entries to an existing action-history query by reshaping each
 * entry into the common ActionHistoryResult form. Nothing runs here: the combined query is
 * executed by Entity Framework when the caller enumerates it. The lookup of each entry's user also
 * runs at that point, as part of the same query, through the service's shared context.
 */
using System;
using System.Linq;
using System.Data.Entity;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// Concat published procedure sub query with main ActionHistory sub query.
        /// </summary>
        /// <param name="mergedQuery">The query object of merged action history.</param>
        /// <param name="publishedProcedureQuery">The query object of published procedure action history.</param>
        /// <returns>The combined query.</returns>
        private System.Linq.IQueryable<ActionHistoryResult> ConcatPublishedProcedureQuery(System.Linq.IQueryable<ActionHistoryResult> mergedQuery, 
            System.Linq.IQueryable<ActionHistoryPublishedProcedure> publishedProcedureQuery)
        {
            // A null source means there are no published-procedure entries to add, so the merged
            // query is returned unchanged.
            if (publishedProcedureQuery == null)
            {
                return mergedQuery;
            }

            // Concat appends rows without removing duplicates. Members this source has no data for
            // are set to null or None. A raw event type of 7 becomes Signature, and any other
            // value is cast directly to AuditEventResultType. Every row is marked as GxP and not
            // draft. The user is matched on IdentityName, and User is null when no matching user
            // exists.
            return mergedQuery.Concat(publishedProcedureQuery.Select(e => new ActionHistoryResult
            {
                RunType = null,
                Name = e.Name,
                ItemId = e.PublishedProcedureId,
                ItemType = AuditResultItemType.PublishedProcedure,
                EventType = ((int)e.EventType == 7) ? AuditEventResultType.Signature : (AuditEventResultType)e.EventType,
                Time = e.Time,
                BeforeValue = e.BeforeValue,
                AfterValue = e.AfterValue,
                BeforeFolderId = e.BeforeFolderId,
                AfterFolderId = e.AfterFolderId,
                IdentityName = e.IdentityName,
                BeforeFolderPath = e.BeforeFolderPath,
                AfterFolderPath = e.AfterFolderPath,
                ActivityHistory = null,
                Instrument = null,
                Chip = null,
                UnDockedChip = null,
                MethodTemplateType = null,
                IsGxpMode = true,
                VersionNumber = e.VersionNumber,
                IsDraft = false,
                IsImported = e.IsImported,
                User = this._context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = e.Signature,
            }));
        }
    }
}
