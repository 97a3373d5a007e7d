/*
 * Turns user sign-in and sign-out records into the shared ActionHistoryResult shape and appends
 * them to an existing combined audit query, so user events can be listed with the other history
 * rows.
 */
using System;
using System.Data;
using System.Linq;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// Returns mergedQuery followed by the projected user rows. Nothing runs until the result
        /// is enumerated.
        /// </summary>
        private IQueryable<ActionHistoryResult> ConcatUserQuery(IQueryable<ActionHistoryResult> mergedQuery, IQueryable<ActionHistoryUser> userQuery)
        {
            // Any EventType other than Login is reported as Logout. User is the first SolratoUsers
            // row with the same UserId. Item fields that don't apply to user events are left null,
            // false or None.
            return mergedQuery.Concat(userQuery.Select(a => new ActionHistoryResult
            {
                RunType = null,
                Name = null,
                ItemId = a.UserId,
                ItemType = AuditResultItemType.User,
                EventType = a.EventType == ActionHistoryUserEventType.Login ? AuditEventResultType.Login : AuditEventResultType.Logout,
                Time = a.Time,
                BeforeValue = null,
                AfterValue = null,
                BeforeFolderId = null,
                AfterFolderId = null,
                IdentityName = a.IdentityName,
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
                User = _context.SolratoUsers.FirstOrDefault(y => y.UserId == a.UserId),
                ClientType = (ClientType?)a.ClientType,
                MachineName = a.MachineName,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null
            }));
        }
    }
}
