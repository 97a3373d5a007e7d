/*
 * Turns method-template audit rows into the shared ActionHistoryResult shape and appends them to
 * an already merged history query. Nothing runs against the database here; the combined query is
 * built lazily and executes when enumerated.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        private IQueryable<ActionHistoryResult> ConcatMethodTemplateQuery(IQueryable<ActionHistoryResult> mergedQuery, IQueryable<ActionHistoryMethodTemplate> methodTemplateQuery)
        {
            // A Created event on an imported template is reported as Imported. Every other event
            // type is cast by its numeric value, so Created on a non-imported template stays
            // Created. User is a correlated lookup by IdentityName and is null when no user
            // matches. Fields that do not apply to method templates are set to null, false or
            // None.
            var q3 = methodTemplateQuery.Select(e => new ActionHistoryResult
            {
                RunType = null,
                Name = e.Name,
                ItemId = e.MethodTemplateId,
                ItemType = AuditResultItemType.Method,
                EventType = e.EventType == ActionHistoryEventType.Created && e.IsImported ? AuditEventResultType.Imported : (AuditEventResultType)e.EventType,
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
                MethodTemplateType = (MethodTemplateType?)e.MethodTemplateType,
                IsGxpMode = false,
                VersionNumber = null,
                IsDraft = false,
                IsImported = e.IsImported,
                User = _context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null
            });

            // Concat keeps duplicate rows.
            var q = mergedQuery.Concat(q3);
            return q;
        }
    }
}
