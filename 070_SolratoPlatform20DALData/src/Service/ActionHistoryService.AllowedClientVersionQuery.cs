/*
 * Converts allowed-client-version history records into the common ActionHistoryResult row shape
 * and appends them to an already merged history query. Because both inputs are IQueryable, the
 * result stays a composed query that has not run yet, and the caller decides when to execute it.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Data;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// Returns mergedQuery followed by one result per allowedClientVersionQuery record, each
        /// tagged as a created NewSoftwareVersion item carrying the record's id, time, identity
        /// name and version.
        /// </summary>
        private IQueryable<ActionHistoryResult> ConcatAllowedClientVersionQuery(IQueryable<ActionHistoryResult> mergedQuery, IQueryable<Entity.Models.ActionHistoryAllowedClientVersion> allowedClientVersionQuery)
        {
            // Concat needs both sides to project the same type, so fields that have no meaning
            // here are set to null or false, and the user is taken from the first SolratoUsers
            // match on IdentityName, or null if none matches.
            return mergedQuery.Concat(
                allowedClientVersionQuery
                        .Select(ac => new ActionHistoryResult()
                        {
                            RunType = null,
                            Name = null,
                            ItemId = ac.AllowedClientVersionId,
                            ItemType = AuditResultItemType.NewSoftwareVersion,
                            EventType = AuditEventResultType.Created,

                            Time = ac.Time,
                            BeforeValue = null,
                            AfterValue = ac.Version,
                            BeforeFolderId = null,
                            AfterFolderId = null,
                            IdentityName = ac.IdentityName,
                            BeforeFolderPath = null,
                            AfterFolderPath = null,
                            ActivityHistory = null,
                            Instrument = null,
                            Chip = null,
                            UnDockedChip = null,
                            MethodTemplateType = null,
                            IsGxpMode = false,
                            VersionNumber = null,
                            IsDraft = false,
                            IsImported = false,
                            User = _context.SolratoUsers.FirstOrDefault(y => y.IdentityName == ac.IdentityName),
                            ClientType = (Entity.Models.ClientType?)ac.ClientType,
                            MachineName = null,
                            AuditAllowedClientEventType = (AuditAllowedClientResultEventType)ac.ActionHistoryAllowedClientEventType,
                            Signature = null,
                        }));
        }
    }
}
