using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// Projects the run events as the first part of the merged history; the other sources are
        /// concatenated onto it, so every member is set in the same order as theirs. After a chip
        /// exchange the activity's NewChip is the docked chip and its Chip the undocked one.
        /// </summary>
        private IQueryable<ActionHistoryResult> RunActionHistoryQuery(IQueryable<ActionHistoryRun> runQuery)
        {
            return runQuery.Select(e => new ActionHistoryResult
            {
                RunType = e.ActivityHistory.RunType,
                Name = e.Name,
                ItemId = e.RunId,
                ItemType = AuditResultItemType.Run,
                EventType = ((int)e.EventType == 1 && e.IsImported) ? AuditEventResultType.Imported : (AuditEventResultType)e.EventType,
                Time = e.Time,
                BeforeValue = e.BeforeValue,
                AfterValue = e.AfterValue,
                BeforeFolderId = e.BeforeFolderId,
                AfterFolderId = e.AfterFolderId,
                IdentityName = e.IdentityName,
                BeforeFolderPath = e.BeforeFolderPath,
                AfterFolderPath = e.AfterFolderPath,
                ActivityHistory = e.ActivityHistory,
                Instrument = e.ActivityHistory.Instrument,
                Chip = e.ActivityHistory.NewChip != null ? e.ActivityHistory.NewChip : e.ActivityHistory.Chip,
                UnDockedChip = e.ActivityHistory.NewChip != null ? e.ActivityHistory.Chip : null,
                MethodTemplateType = null,
                IsGxpMode = e.IsGxpMode,
                VersionNumber = null,
                IsDraft = false,
                IsImported = e.IsImported,
                User = _context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null
            });
        }
    }
}
