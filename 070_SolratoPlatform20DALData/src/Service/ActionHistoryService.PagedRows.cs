/*
 * Builds one time-ordered page of action history entries from many history tables. Each table is
 * filtered by its own predicate, the filtered sets are merged into a single ActionHistoryResult
 * query, and the whole merged set is counted before one page is read. The shared _context supplies
 * every table, and _isGxPMode decides whether signatures are loaded and whether the
 * published-procedure and signature-config tables are queried at all. The Concat helpers are
 * called in a fixed sequence, each building on the query returned by the one before.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        /// <summary>
        /// skipItems is how many ordered rows to skip, and take is the page size; any take of -1 or
        /// less returns every row after the skipped ones.
        /// </summary>
        private PagedList<ActionHistoryResult> GetActionHistoryPagedRowsHelperMethod(int skipItems, int take, bool ascendingOrder, PredicateExpression<ActionHistoryRun> runExpression, PredicateExpression<ActionHistoryUser> userExpression, PredicateExpression<ActionHistoryEvaluation> evaluationExpression, PredicateExpression<ActionHistoryAllowedClientVersion> allowedClientVersionExpression
            , PredicateExpression<ActionHistoryFolder> folderExpression, PredicateExpression<ActionHistoryEvaluationTemplate> evaluationTemplateExpression, PredicateExpression<ActionHistoryPublishedProcedure> publishedProcedureExpression, PredicateExpression<ActionHistoryMethodTemplate> methodTemplateExpression, PredicateExpression<ActionHistoryUserDefined> userDefinedExpression, PredicateExpression<ActionHistorySignaturesConfig> signaturesConfigExpression, PredicateExpression<ActionHistoryPredictionModel> predictionModelExpression)
        {
            // Run entries eagerly load their ActivityHistory together with its Chip, Instrument
            // and RunType.
            var runQuery = _context.ActionHistoryRuns
                .Where(runExpression)
                .Include(x => x.ActivityHistory.Chip)
                .Include(x => x.ActivityHistory.Instrument)
                .Include(x => x.ActivityHistory.RunType);

            var userQuery = _context.ActionHistoryUsers
                .Where(userExpression);

            var evalQuery = _context.ActionHistoryEvaluations
                .Where(evaluationExpression);

            // The Signature of an evaluation is loaded only in GxP mode.
            if (_isGxPMode)
            {
                evalQuery = evalQuery.Include(x => x.Signature);
            }

            var allowedClientVersionQuery = _context.ActionHistoryAllowedClientVersions
                .Where(allowedClientVersionExpression);

            var folderQuery = _context.ActionHistoryFolders
                .Where(folderExpression);

            var evaluationTemplateQuery = _context.ActionHistoryEvaluationTemplates
                .Where(evaluationTemplateExpression);

            // Outside GxP mode this stays null, and that null is what
            // ConcatPublishedProcedureQuery receives.
            var publishedProcedureQuery = _isGxPMode ? _context.ActionHistoryPublishedProcedures
                .Where(publishedProcedureExpression)
                .Include(x => x.Signature) : null;

            var methodTemplateQuery = _context.ActionHistoryMethodTemplates
                .Where(methodTemplateExpression);

            var userDefinedQuery = _context.ActionHistoryUserDefines
                .Where(userDefinedExpression);

            // Like the published-procedure query, this is null outside GxP mode.
            var signaturesConfigQuery = _isGxPMode ? _context.ActionHistorySignaturesConfigs
                .Where(signaturesConfigExpression) : null;

            var predictionModelQuery = _context.ActionHistoryPredictionModels
                .Where(predictionModelExpression);

            // The run query is the base of the merged query, and every Concat helper below extends
            // the query the previous step returned.
            IQueryable<ActionHistoryResult> query = RunActionHistoryQuery(runQuery);
            query = ConcatUserQuery(query, userQuery);
            query = ConcatMethodTemplateQuery(query, methodTemplateQuery);
            query = ConcatEvalQuery(query, evalQuery);
            query = ConcatEvaluationTemplateQuery(query, evaluationTemplateQuery);
            query = ConcatFolderQuery(query, folderQuery);
            query = ConcatAllowedClientVersionQuery(query, allowedClientVersionQuery);
            query = ConcatPublishedProcedureQuery(query, publishedProcedureQuery);
            query = ConcatUserDefinedQuery(query, userDefinedQuery);
            query = ConcatSignaturesConfigQuery(query, signaturesConfigQuery);
            query = ConcatPredictionModelQuery(query, predictionModelQuery);

            // Results are read without change tracking. Ordering by Time comes before Skip and
            // Take because Entity Framework requires an ordered query before Skip.
            var orderedQuery = ascendingOrder ? query.AsNoTracking().OrderBy(x => x.Time) : query.AsNoTracking().OrderByDescending(x => x.Time);
            // The count is taken over the full ordered set before paging, so it is the total
            // across all pages, for example 250 even when only 50 items are returned.
            var page = new PagedList<ActionHistoryResult>(orderedQuery.Count());

            // With skipItems 100 and take 50, rows 101 to 150 are returned; with take -1, every
            // row from 101 on is returned.
            if(take > -1)
            {
                page.Items.AddRange(orderedQuery
                .Skip(skipItems)
                .Take(take)
                .ToList());
            }
            else
            {
                page.Items.AddRange(orderedQuery
                .Skip(skipItems)
                .ToList());
            }

            return page;
        }
    }
}
