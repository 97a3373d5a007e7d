/*
 * Appends evaluation audit events to an existing action-history query, so that evaluations come
 * back in the same ActionHistoryResult shape as the other item types. The method only composes the
 * query and runs nothing itself; Entity Framework translates the combined query when the caller
 * enumerates it. Both branches project the same fields and differ only in the Signature value,
 * which depends on _isGxPMode. The matching user is looked up inside the projection by identity
 * name, so it runs as part of the same database query.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Resources;


namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// Returns mergedQuery followed by the projected evaluation rows, keeping duplicates as
        /// Concat does; neither input is filtered or sorted here. Callers supply any filtering of
        /// evalQuery and any ordering of the result.
        /// </summary>
        private IQueryable<ActionHistoryResult> ConcatEvalQuery(IQueryable<ActionHistoryResult> mergedQuery,
            IQueryable<ActionHistoryEvaluation> evalQuery)
        {
            // Evaluation rows keep the signature only in GxP mode; outside it, Signature is set to
            // null.
            return _isGxPMode
                    ? mergedQuery.Concat(from e in evalQuery
                                         select new ActionHistoryResult
                                         {
                                             // LINQ to Entities needs every ActionHistoryResult
                                             // initializer in one concatenated query to set the
                                             // same members in the same order. Members that do not
                                             // apply to evaluations are therefore set to null or
                                             // None rather than left out. EventType is mapped by
                                             // comparing numeric values, because the source and
                                             // result enums are different types. A Created event
                                             // with IsImported true becomes Imported, and
                                             // Signature maps to Signature. Any other value,
                                             // including Created with IsImported false or null, is
                                             // cast across by number.
                                             RunType = null,
                                             Name = e.Name,
                                             ItemId = e.EvaluationId,
                                             ItemType = AuditResultItemType.Evaluation,
                                             EventType = ((Int32)e.EventType == (Int32)ActionHistoryEventType.Created && e.IsImported == true) ? AuditEventResultType.Imported : ((Int32)e.EventType == (Int32)ActionHistoryEventType.Signature ? AuditEventResultType.Signature : (AuditEventResultType)e.EventType),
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
                                             IsGxpMode = e.IsGxpMode,
                                             VersionNumber = e.VersionNumber,
                                             IsDraft = e.IsDraft,
                                             IsImported = e.IsImported,
                                             User = _context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
                                             ClientType = null,
                                             MachineName = null,
                                             AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                                             Signature = e.Signature
                                         })
                    : mergedQuery.Concat(from e in evalQuery
                                         select new ActionHistoryResult
                                         {
                                             // This projection must match the GxP branch member
                                             // for member and in the same order, so that both
                                             // branches keep the shape Concat needs.
                                             RunType = null,
                                             Name = e.Name,
                                             ItemId = e.EvaluationId,
                                             ItemType = AuditResultItemType.Evaluation,
                                             EventType = (Int32)e.EventType == (Int32)ActionHistoryEventType.Created && e.IsImported == true ? AuditEventResultType.Imported : ((Int32)e.EventType == (Int32)ActionHistoryEventType.Signature ? AuditEventResultType.Signature : (AuditEventResultType)e.EventType),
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
                                             IsGxpMode = e.IsGxpMode,
                                             VersionNumber = e.VersionNumber,
                                             IsDraft = e.IsDraft,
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
