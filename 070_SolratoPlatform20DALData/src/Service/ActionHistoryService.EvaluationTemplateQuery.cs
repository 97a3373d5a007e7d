/*
 * Maps evaluation template audit rows into the shared ActionHistoryResult shape and appends them
 * to an existing action history query. The projection stays inside the LINQ expression, so Entity
 * Framework translates and runs it, including the user lookup on the shared context, only when the
 * merged query is enumerated.
 */
namespace Solrato.Platform20.DAL.Data.Service
{
    using Common;
    using Entity.Models;
    using System;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        #region Private methods

        /// <summary>
        /// Concat the evaluation template query to the merged query.
        /// </summary>
        /// <param name="mergedQuery"> Merged query. </param>
        /// <param name="evaluationTemplateQuery"> Evaluation Template query. </param>
        /// <returns> Merged query. </returns>
        private IQueryable<ActionHistoryResult> ConcatEvaluationTemplateQuery(IQueryable<ActionHistoryResult> mergedQuery, IQueryable<ActionHistoryEvaluationTemplate> evaluationTemplateQuery)
        {
            // Fields with no evaluation template counterpart are set to null, false or None so
            // that both sides of the Concat have the same shape. An event type of 1 on an imported
            // template becomes Imported, while any other value is cast directly to
            // AuditEventResultType. User is the first SolratoUsers row with a matching
            // IdentityName, or null if none matches.
            return mergedQuery.Concat(evaluationTemplateQuery.Select(e => new ActionHistoryResult()
            {
                RunType = null,
                Name = e.Name,
                ItemId = e.EvaluationTemplateId,
                ItemType = AuditResultItemType.EvaluationMethod,
                EventType = ((int)e.EventType == 1 && e.IsImported) ? AuditEventResultType.Imported : (AuditEventResultType)e.EventType,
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
                IsGxpMode = false,
                VersionNumber = null,
                IsDraft = false,
                IsImported = e.IsImported,
                User = this._context.SolratoUsers.FirstOrDefault(y => y.IdentityName == e.IdentityName),
                ClientType = null,
                MachineName = null,
                AuditAllowedClientEventType = AuditAllowedClientResultEventType.None,
                Signature = null
            }));
        }
        #endregion
    }
}
