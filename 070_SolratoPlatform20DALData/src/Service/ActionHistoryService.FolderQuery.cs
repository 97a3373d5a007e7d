/*
 * Adds folder audit records to a combined action history query. Each folder record is projected
 * into the common result shape and appended, so the whole history stays one deferred query.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// Nothing is run here. Both inputs and the result stay deferred, so any filtering or
        /// ordering the caller adds later also covers the folder rows.
        /// </summary>
        private IQueryable<ActionHistoryResult> ConcatFolderQuery(IQueryable<ActionHistoryResult> mergedQuery, IQueryable<ActionHistoryFolder> folderQuery)
        {
            // Fields with no folder meaning get fixed null, false or None values. IsGxpMode takes
            // IsPublished, and User is looked up by IdentityName, coming out null when no user
            // matches.
            return mergedQuery.Concat(folderQuery.Select(e => new ActionHistoryResult
            {
                RunType = null,
                Name = e.Name,
                ItemId = e.FolderId,
                ItemType = AuditResultItemType.Folder,
                EventType = (AuditEventResultType)(e.EventType),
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
                IsGxpMode = e.IsPublished,
                VersionNumber = null,
                IsDraft = false,
                IsImported = false,
                User = _context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null,
            }));
        }
    }
}
