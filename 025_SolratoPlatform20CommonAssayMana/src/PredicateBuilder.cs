using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.SecurityManagement.Model;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.AssayManagement
{
    /// <summary>
    /// Holds the last search in static state, so every predicate here reflects the most recent call
    /// to MakePredicates. Lambdas that read SearchString, SearchStrings or SearchParameters keep a
    /// reference to the static member rather than a copied value. They therefore see whatever was
    /// set last at the time the query is translated or run.
    /// </summary>
    internal static class PredicateBuilder
    {
        static string _searchString;
        /// <summary>
        /// Seed for And chains. True&lt;T&gt;().And(x) behaves exactly as x, so filters can be
        /// added one at a time without a special first case.
        /// </summary>
        static Expression<Func<T, bool>> True<T>() { return param => true; }
        /// <summary>
        /// Seed for Or chains. False&lt;T&gt;().Or(x) behaves exactly as x, and an Or chain
        /// aggregated over an empty list stays false and matches nothing.
        /// </summary>
        static Expression<Func<T, bool>> False<T>() { return param => false; }

        public static Expression<Func<Run, bool>> RunPredicate { get; set; }
        public static Expression<Func<MethodTemplate, bool>> MethodPredicate { get; set; }
        public static Expression<Func<Evaluation, bool>> EvalPredicate { get; set; }
        public static Expression<Func<EvaluationTemplate, bool>> EvalMethodPredicate { get; set; }
        public static SearchParameters SearchParameters { get; set; }
        public static string SearchString
        {
            get { return _searchString; }
            set
            {
                // A value wrapped in double quotes is taken as one phrase. For example, "\"cerb
                // speed\"" becomes the single term cerb speed and is never split into words. A
                // lone quote character has length 1, so it falls through to the split branch. Null
                // throws here, and MakePredicates passes a trimmed string.
                if (value.Length > 1 &&
                    value.StartsWith("\"", StringComparison.OrdinalIgnoreCase) &&
                    value.EndsWith("\"", StringComparison.OrdinalIgnoreCase))
                {
                    // Removes the first character, then the last one. After the first Remove the
                    // string is one shorter, so value.Length - 2 is the index of the closing
                    // quote. For "\"ab\"" (length 4), the first Remove gives ab" and removing
                    // index 2 leaves ab.
                    _searchString = value.Remove(0, 1).Remove(value.Length - 2, 1);
                    SearchStrings = new string[] { _searchString };
                }
                else
                {
                    _searchString = value;
                    // Splits on each single space. "cerb speed test" gives three terms, and a
                    // one-word search gives one term. The callers only add per-word clauses when
                    // there is more than one term.
                    SearchStrings = Regex.Split(_searchString, " ");
                }

            }
        }
        public static IEnumerable<string> SearchStrings { get; private set; }

        static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Compose(first, second, Expression.AndAlso);
        }
        static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Compose(first, second, Expression.OrElse);
        }

        /// <summary>
        /// Merges two lambdas into one lambda over the first lambda's parameters. The second body
        /// has its parameters swapped for the first's, matched by position. Without the swap, the
        /// merged body would refer to a parameter the new lambda does not declare, and compiling or
        /// translating it would fail. Both lambdas must have the same number of parameters.
        /// </summary>
        static Expression<T> Compose<T>(this Expression<T> first, Expression<T> second, Func<Expression, Expression, Expression> merge)
        {
            var map = first.Parameters
                .Select((f, i) => new { f, s = second.Parameters[i] })
                .ToDictionary(p => p.s, p => p.f);

            // Only the second body is rewritten. The first body already uses first.Parameters.
            var secondBody = ParameterRebinder.ReplaceParameters(map, second.Body);

            return Expression.Lambda<T>(merge(first.Body, secondBody), first.Parameters);
        }

        class ParameterRebinder : ExpressionVisitor
        {
            readonly Dictionary<ParameterExpression, ParameterExpression> _map;

            ParameterRebinder(Dictionary<ParameterExpression, ParameterExpression> map)
            {
                // A null map means nothing is replaced, so Visit returns an equivalent tree.
                _map = map ?? new Dictionary<ParameterExpression, ParameterExpression>();
            }

            public static Expression ReplaceParameters(Dictionary<ParameterExpression, ParameterExpression> map, Expression exp)
            {
                return new ParameterRebinder(map).Visit(exp);
            }

            /// <summary>
            /// Parameters not found in the map are left as they are. This covers inner lambda
            /// parameters such as those in Any(cs =&gt; ...).
            /// </summary>
            protected override Expression VisitParameter(ParameterExpression p)
            {
                ParameterExpression replacement;

                if (_map.TryGetValue(p, out replacement))
                {
                    p = replacement;
                }

                return base.VisitParameter(p);
            }
        }

        /// <summary>
        /// Builds the Run filter. The filter is false when runs are not among the searched types.
        /// Otherwise it is true AND text match AND mode, compliance and other filters. Ligand and
        /// solution matches are ORed in at their point in the chain, so any And added after them
        /// still restricts them.
        /// </summary>
        private static void ConstructRunPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.Run))
            {
                RunPredicate = False<Run>();
                return;
            }

            RunPredicate = True<Run>();
            if (!String.IsNullOrEmpty(SearchString))
            {
                // The text clauses start from false and are ORed together. The whole search string
                // is tried first, then each word. The result is ANDed into the predicate once.
                var combinedRunExpression = False<Run>();
                combinedRunExpression = combinedRunExpression.Or(s => s.Name.Contains(SearchString));
                if (searchParameters.SearchDescription)
                {
                    combinedRunExpression = combinedRunExpression.Or(s => s.Description.Contains(SearchString));
                }

                if (searchParameters.SearchPublishedProcedure)
                {
                    combinedRunExpression = combinedRunExpression.Or(s => s.PublishedVersion.PublishedProcedure.Name.Contains(SearchString));
                }

                // When searching for 'Cerb speed test' we're searching for the entire string (Cerb Speed Test) 
                // and then every word in the string; This will result in more hits vs an exact match
                if (SearchStrings.Count() > 1)
                {
                    combinedRunExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedRunExpression, (current, name) => current.Or(r => r.Name.Contains(name)));
                    if (searchParameters.SearchDescription)
                    {
                        combinedRunExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedRunExpression, (current, name) => current.Or(r => r.Description.Contains(name)));
                    }
                    if (searchParameters.SearchPublishedProcedure)
                    {
                        combinedRunExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedRunExpression, (current, name) => current.Or(r => r.PublishedVersion.PublishedProcedure.Name.Contains(name)));
                    }

                }

                RunPredicate = RunPredicate.And(combinedRunExpression);
            }

            // Outside service mode, only runs whose type does not require service mode are kept.
            // In service mode this filter is skipped, and so are the compliance mode filters.
            if (!searchParameters.IsServiceMode)
            {
                RunPredicate = RunPredicate.And(m => m.RunType.ServiceModeRequired == searchParameters.IsServiceMode);
                if (searchParameters.GxPItemsMode == GxPItemsMode.GxpAndTools)
                {
                    // GxpAndTools keeps published runs, plus runs of the one tool driver run type
                    // named here, even when that run has no published version.
                    RunPredicate = RunPredicate.And(r => (r.PublishedVersion != null) || ((r.RunType.Application == "ToolDriver") && (r.RunType.TypeOfRun == "SystemCheck112")));
                }
                if ((searchParameters.GxPItemsMode == GxPItemsMode.GxpOnly) || (searchParameters.GxPItemsMode == GxPItemsMode.NormalOnly))
                {
                    // The mode test inside this lambda is evaluated against the static
                    // SearchParameters when the query runs. A run counts as GxP when it has a
                    // published version.
                    RunPredicate = RunPredicate.And(m => searchParameters.GxPItemsMode == GxPItemsMode.GxpOnly ? m.PublishedVersion != null : m.PublishedVersion == null);
                }
            }

            // Order matters. The ligand and solution steps OR into the predicate built so far. The
            // date, instrument, folder, user and service mode steps that follow AND onto that
            // result.
            AddLigandToRunPredicate();
            AddSolutionToRunPredicate();
            AddDatesToRunPredicate();
            AddInstrumentToRunPredicate();
            AddSubfolderToRunPredicate();
            AddUsersToRunPredicate();
            AddServiceModeToRunPredicate();
        }

        /// <summary>
        /// Builds the method filter. Method templates are not filtered by ligand, solution,
        /// instrument or compliance mode.
        /// </summary>
        private static void ConstructMethodPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.Method))
            {
                MethodPredicate = False<MethodTemplate>();
                return;
            }

            MethodPredicate = True<MethodTemplate>();
            if (!String.IsNullOrEmpty(SearchString))
            {
                var combinedMethodExpression = False<MethodTemplate>();
                combinedMethodExpression = combinedMethodExpression.Or(m => m.Name.Contains(SearchString));
                if (searchParameters.SearchDescription)
                {
                    combinedMethodExpression = combinedMethodExpression.Or(m => m.Description.Contains(SearchString));
                }

                // When searching for 'Cerb speed test' we're searching for the entire string (Cerb Speed Test) 
                // and then every word in the string; This will result in more hits vs an exact match
                if (SearchStrings.Count() > 1)
                {
                    combinedMethodExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedMethodExpression, (current, name) => current.Or(r => r.Name.Contains(name)));
                    if (searchParameters.SearchDescription)
                    {
                        combinedMethodExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedMethodExpression, (current, name) => current.Or(r => r.Description.Contains(name)));
                    }
                }

                MethodPredicate = MethodPredicate.And(combinedMethodExpression);
            }

            if (!searchParameters.IsServiceMode)
            {
                // Outside service mode, service mode method templates are hidden.
                MethodPredicate = MethodPredicate.And(m => m.MethodTemplateType != MethodTemplateType.ServiceMode);
            }

            AddDateToMethodPredicate();
            AddSubfolderToMethodPredicate();
            AddUsersToMethodPredicate();
        }

        /// <summary>
        /// Builds the evaluation filter, with the same structure as the run filter. Fields that an
        /// evaluation does not hold itself come through its runs or its data versions.
        /// </summary>
        private static void ConstructEvalPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.Evaluation))
            {
                EvalPredicate = False<Evaluation>();
                return;
            }

            EvalPredicate = True<Evaluation>();
            if (!String.IsNullOrEmpty(SearchString))
            {
                var combinedEvalExpression = False<Evaluation>();
                combinedEvalExpression = combinedEvalExpression.Or(m => m.Name.Contains(SearchString));
                if (searchParameters.SearchDescription)
                {
                    // Description comes from EvaluationData when it is present. Otherwise it comes
                    // from the highest numbered entry in EvaluationDataVersions. The two null
                    // checks keep the two branches exclusive.
                    combinedEvalExpression = combinedEvalExpression.Or(m => m.EvaluationData != null && m.EvaluationData.Description.Contains(SearchString));
                    combinedEvalExpression = combinedEvalExpression.Or(m => m.EvaluationData == null && m.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Description.Contains(SearchString));
                }

                if (searchParameters.SearchPublishedProcedure)
                {
                    combinedEvalExpression = combinedEvalExpression.Or(e => e.Runs.Any(r => r.PublishedVersion.PublishedProcedure.Name.Contains(SearchString)));
                }

                // When searching for 'Cerb speed test' we're searching for the entire string (Cerb Speed Test) 
                // and then every word in the string; This will result in more hits vs an exact match
                if (SearchStrings.Count() > 1)
                {
                    combinedEvalExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedEvalExpression, (current, name) => current.Or(r => r.Name.Contains(name)));
                    if (searchParameters.SearchDescription)
                    {
                        combinedEvalExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedEvalExpression, (current, name) => current.Or(r => r.EvaluationData != null && r.EvaluationData.Description.Contains(name)));
                        // Ors the version-based description terms into the chain again. The inner
                        // Aggregate also starts from the chain built so far.
                        combinedEvalExpression = combinedEvalExpression.Or(SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedEvalExpression, (current, name) => current.Or(r => r.EvaluationData == null && r.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Description.Contains(name))));
                    }
                    if (searchParameters.SearchPublishedProcedure)
                    {
                        combinedEvalExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedEvalExpression, (current, name) => current.Or(e => e.Runs.Any(r => r.PublishedVersion.PublishedProcedure.Name.Contains(name))));
                    }

                }

                EvalPredicate = EvalPredicate.And(combinedEvalExpression);
            }

            if (!searchParameters.IsServiceMode)
            {
                // Outside service mode, an evaluation is kept only if every run has
                // ServiceModeRequired equal to false. An evaluation with no runs passes All.
                EvalPredicate = EvalPredicate.And(m => m.Runs.All(r => r.RunType.ServiceModeRequired == searchParameters.IsServiceMode));
                if (SearchParameters.GxPItemsMode == GxPItemsMode.GxpAndTools)
                {
                    // Compliance for evaluations is read from IsGxpMode rather than from a
                    // published version.
                    EvalPredicate = EvalPredicate.And(e => e.IsGxpMode == true);
                }
                if ((searchParameters.GxPItemsMode == GxPItemsMode.GxpOnly) || (searchParameters.GxPItemsMode == GxPItemsMode.NormalOnly))
                {
                    EvalPredicate = EvalPredicate.And(m => (searchParameters.GxPItemsMode == GxPItemsMode.GxpOnly) ? m.IsGxpMode == true : m.IsGxpMode == false);
                }
            }

            AddSolutionToEvalPredicate();
            AddDatesToEvalPredicate();
            AddInstrumentToEvalPredicate();
            AddLigandToEvalPredicate();
            AddSubfolderToEvalPredicate();
            AddUsersToEvalPredicate();
            AddServiceModeToEvalPredicate();
        }

        /// <summary>
        /// Builds the evaluation method filter. Only text, date, folder and user filters apply
        /// here, and there is no service mode filter.
        /// </summary>
        private static void ConstructEvalMethodPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.EvaluationMethod))
            {
                EvalMethodPredicate = False<EvaluationTemplate>();
                return;
            }

            EvalMethodPredicate = True<EvaluationTemplate>();
            if (!String.IsNullOrEmpty(SearchString))
            {
                var combinedEvalMethodExpression = False<EvaluationTemplate>();
                combinedEvalMethodExpression = combinedEvalMethodExpression.Or(m => m.Name.Contains(SearchString));
                if (searchParameters.SearchDescription)
                {
                    combinedEvalMethodExpression = combinedEvalMethodExpression.Or(m => m.Description.Contains(SearchString));
                }

                // When searching for 'Cerb speed test' we're searching for the entire string (Cerb Speed Test) 
                // and then every word in the string; This will result in more hits vs an exact match
                if (SearchStrings.Count() > 1)
                {
                    combinedEvalMethodExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedEvalMethodExpression, (current, name) => current.Or(r => r.Name.Contains(name)));
                    if (searchParameters.SearchDescription)
                    {
                        combinedEvalMethodExpression = SearchStrings.Cast<object>().Select(match => match.ToString()).Aggregate(combinedEvalMethodExpression, (current, name) => current.Or(r => r.Description.Contains(name)));
                    }
                }

                EvalMethodPredicate = EvalMethodPredicate.And(combinedEvalMethodExpression);
            }

            AddDateToEvalMethodPredicate();
            AddSubfolderToEvalMethodPredicate();
            AddUsersToEvalMethodPredicate();
        }

        /// <summary>
        /// Entry point. It does nothing when either argument is null, so the four predicates keep
        /// their previous values. SearchParameters.SearchString must not be null, because Trim is
        /// called on it.
        /// </summary>
        public static void MakePredicates(AssayManager assayManager, SearchParameters searchParameters)
        {
            if (assayManager == null || searchParameters == null)
                return;

            SearchParameters = searchParameters;
            // Setting SearchString also fills SearchStrings. The trim means a phrase typed with
            // spaces outside its quotes is still recognised.
            SearchString = SearchParameters.SearchString.Trim();

            // Each Construct call replaces its predicate outright, so nothing carries over from an
            // earlier search apart from the static values the lambdas read.
            ConstructRunPredicate(SearchParameters);
            ConstructMethodPredicate(SearchParameters);
            ConstructEvalPredicate(SearchParameters);
            ConstructEvalMethodPredicate(SearchParameters);
        }

        private static void AddLigandToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchLigand)
                return;

            var combinedExpression = False<Run>();
            // A run matches when a spot on its chip has a ligand name containing the text and
            // belongs to this run (cs.RunId == r.RunId).
            combinedExpression = combinedExpression.Or(r => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(SearchString) && cs.RunId == r.RunId));
            if (SearchStrings.Count() > 1)
            {
                combinedExpression = SearchStrings.Cast<string>().Select(match => match).Aggregate(combinedExpression, (current, name) => current.Or(r => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(name) && cs.RunId == r.RunId)));
            }

            // ORed, not ANDed. A ligand hit matches even when the earlier text or mode clauses
            // fail. Later And steps still apply to it.
            RunPredicate = RunPredicate.Or(combinedExpression);
        }

        private static void AddLigandToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchLigand)
                return;

            var combinedExpression = False<Evaluation>();
            combinedExpression = combinedExpression.Or(e => e.Runs.Any(r => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(SearchString) && cs.RunId == r.RunId)));
            if (SearchStrings.Count() > 1)
            {
                combinedExpression = SearchStrings.Cast<string>().Select(match => match).Aggregate(combinedExpression, (current, name) => current.Or(e => e.Runs.Any(r => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(name) && cs.RunId == r.RunId))));
            }

            EvalPredicate = EvalPredicate.Or(combinedExpression);
        }

        private static void AddSolutionToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchSolution)
                return;

            var combinedSolutionExpression = False<Run>();
            // The whole search string is tested against both Solution and MixSolution. The
            // per-word clauses below test only Solution.
            combinedSolutionExpression = combinedSolutionExpression.Or(r => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(SearchString) || d.MixSolution.Contains(SearchString)))));
            if (SearchStrings.Count() > 1)
            {
                combinedSolutionExpression = SearchStrings.Cast<string>().Select(match => match).Aggregate(combinedSolutionExpression, (current, name) => current.Or(r => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(name))))));
            }

            // ORed into the predicate, in the same way as the ligand match.
            RunPredicate = RunPredicate.Or(combinedSolutionExpression);
        }

        private static void AddSolutionToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchSolution)
                return;

            var combinedSolutionExpression = False<Evaluation>();
            combinedSolutionExpression = combinedSolutionExpression.Or(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(SearchString) || d.MixSolution.Contains(SearchString))))));
            if (SearchStrings.Count() > 1)
            {
                combinedSolutionExpression = SearchStrings.Cast<string>().Select(match => match).Aggregate(combinedSolutionExpression, (current, name) => current.Or(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(name)))))));
            }

            EvalPredicate = EvalPredicate.Or(combinedSolutionExpression);
        }

        private static void AddInstrumentToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchInstruments)
                return;

            var combinedInstrumentExpression = False<Run>();
            // The run must use one of the listed instruments. An empty list aggregates to false,
            // and then no run matches.
            RunPredicate = RunPredicate.And(SearchParameters.SearchInstrumentsList.Aggregate(combinedInstrumentExpression, (current, instrument) => current.Or(r => r.Instrument.InstrumentId == instrument.InstrumentId)));
        }

        private static void AddInstrumentToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchInstruments)
                return;

            var combinedInstrumentExpression = False<Evaluation>();
            // The evaluation matches if any of its runs used a listed instrument.
            EvalPredicate = EvalPredicate.And(SearchParameters.SearchInstrumentsList.Aggregate(combinedInstrumentExpression, (current, instrument) => current.Or(e => e.Runs.Any(r => r.Instrument.InstrumentId == instrument.InstrumentId))));
        }

        private static void AddUsersToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchUsers)
                return;

            var combinedExpression = False<Run>();
            // Only the user who last modified the run is checked. An empty user list matches
            // nothing.
            RunPredicate = RunPredicate.And(SearchParameters.SearchUsersList.Aggregate(combinedExpression, (current, user) => current.Or(r => r.ModifiedBySolratoUser.UserId == user.UserId)));
        }

        private static void AddUsersToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchUsers)
                return;

            var combinedExpressionModifiedBy = False<Evaluation>();
            // Despite the variable names, both parts check the modifying user. This first part
            // covers evaluations with EvaluationData, and the part below covers those without it,
            // using the latest data version.
            var combinedExpressionCreatedBy = SearchParameters.SearchUsersList.Aggregate(combinedExpressionModifiedBy, (current, user) => current.Or(e => e.EvaluationData != null && e.EvaluationData.SolratoUserModifiedBy.UserId == user.UserId));
            var combinedExpressionUser = False<Evaluation>();
            combinedExpressionCreatedBy = combinedExpressionCreatedBy.Or(SearchParameters.SearchUsersList.Aggregate(combinedExpressionUser, (current, user) => current.Or(e => e.EvaluationData == null && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().SolratoUserModifiedBy.UserId == user.UserId)));
            EvalPredicate = EvalPredicate.And(combinedExpressionCreatedBy);

        }
        private static void AddUsersToMethodPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchUsers)
                return;

            var combinedExpressionModifiedBy = False<MethodTemplate>();
            MethodPredicate = MethodPredicate.And(SearchParameters.SearchUsersList.Aggregate(combinedExpressionModifiedBy, (current, user) => current.Or(r => r.SolratoUserModifiedBy.UserId == user.UserId)));
        }
        private static void AddUsersToEvalMethodPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchUsers)
                return;

            var combinedExpressionModifiedBy = False<EvaluationTemplate>();
            EvalMethodPredicate = EvalMethodPredicate.And(SearchParameters.SearchUsersList.Aggregate(combinedExpressionModifiedBy, (current, user) => current.Or(r => r.ModifiedBySolratoUser.UserId == user.UserId)));
        }

        /// <summary>
        /// Skipped when no from date is set. A to date alone is then ignored, because the method
        /// returns before reaching it.
        /// </summary>
        private static void AddDatesToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.FromDate == default(DateTime))
                return;

            DateTime fromDate;
            DateTime toDate;
            // Formatting to a short date and parsing it back uses the current culture and keeps
            // only the day. The from bound is midnight of that day, inclusive.
            if (DateTime.TryParse(SearchParameters.FromDate.ToShortDateString(), out fromDate))
            {
                RunPredicate = RunPredicate.And(r => r.ModifiedDate >= fromDate.Date);
            }

            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.ToDate == default(DateTime))
                return;

            if (DateTime.TryParse(SearchParameters.ToDate.ToShortDateString(), out toDate))
            {
                // The upper bound is the end of the chosen day. For 5 March, toDate becomes 5
                // March 23:59:59.099, because the fifth TimeSpan argument is milliseconds.
                toDate = toDate.Date.Add(new TimeSpan(0, 23, 59, 59, 99));
                RunPredicate = RunPredicate.And(r => r.ModifiedDate <= toDate);
            }

        }

        private static void AddDatesToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.FromDate == default(DateTime))
                return;

            DateTime fromDate;
            DateTime toDate;
            if (DateTime.TryParse(SearchParameters.FromDate.ToShortDateString(), out fromDate))
            {
                // Uses EvaluationData's modified date when it is present. Otherwise it uses the
                // modified date of the highest numbered data version.
                EvalPredicate = EvalPredicate.And(False<Evaluation>().Or(e => e.EvaluationData != null && e.EvaluationData.ModifiedDate >= fromDate.Date).Or(e => (e.EvaluationData == null) && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().ModifiedDate >= fromDate.Date));
            }

            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.ToDate == default(DateTime))
                return;

            if (DateTime.TryParse(SearchParameters.ToDate.ToShortDateString(), out toDate))
            {
                toDate = toDate.Date.Add(new TimeSpan(0, 23, 59, 59, 99));
                EvalPredicate = EvalPredicate.And(False<Evaluation>().Or(e => e.EvaluationData != null && e.EvaluationData.ModifiedDate <= toDate).Or(e => (e.EvaluationData == null) && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().ModifiedDate <= toDate));
            }

        }

        private static void AddDateToMethodPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.FromDate == default(DateTime))
                return;

            DateTime fromDate;
            DateTime toDate;
            if (DateTime.TryParse(SearchParameters.FromDate.ToShortDateString(), out fromDate))
            {
                MethodPredicate = MethodPredicate.And(r => r.ModifiedDate >= fromDate.Date);
            }

            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.ToDate == default(DateTime))
                return;

            if (DateTime.TryParse(SearchParameters.ToDate.ToShortDateString(), out toDate))
            {
                toDate = toDate.Date.Add(new TimeSpan(0, 23, 59, 59, 99));
                MethodPredicate = MethodPredicate.And(r => r.ModifiedDate <= toDate);
            }
        }

        private static void AddDateToEvalMethodPredicate()
        {
            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.FromDate == default(DateTime))
                return;

            DateTime fromDate;
            DateTime toDate;
            if (DateTime.TryParse(SearchParameters.FromDate.ToShortDateString(), out fromDate))
            {
                EvalMethodPredicate = EvalMethodPredicate.And(r => r.ModifiedDate >= fromDate.Date);
            }

            if (SearchParameters == null || !SearchParameters.SearchDate || SearchParameters.ToDate == default(DateTime))
                return;

            if (DateTime.TryParse(SearchParameters.ToDate.ToShortDateString(), out toDate))
            {
                toDate = toDate.Date.Add(new TimeSpan(0, 23, 59, 59, 99));
                EvalMethodPredicate = EvalMethodPredicate.And(r => r.ModifiedDate <= toDate);
            }
        }

        /// <summary>
        /// Only applies with IncludeSubfolders and a non-empty folder list. Otherwise folders do
        /// not restrict the search.
        /// </summary>
        private static void AddSubfolderToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.IncludeSubfolders || SearchParameters.SelectedFolderIdentities == null || !SearchParameters.SelectedFolderIdentities.Any())
                return;

            // Below 200 folders, the filter is a chain of equality tests ORed together. At 200 or
            // more, it becomes a single Contains over the list, read from the static
            // SearchParameters when the query runs.
            if (SearchParameters.SelectedFolderIdentities.Count() < 200)
            {
                var combinedFolderExpression = False<Run>();
                RunPredicate = RunPredicate.And(SearchParameters.SelectedFolderIdentities.Aggregate(combinedFolderExpression, (current, folderId) => current.Or(r => r.Folder.FolderId == folderId)));
            }
            else
            {
                RunPredicate = RunPredicate.And(r => SearchParameters.SelectedFolderIdentities.Contains(r.Folder.FolderId));
            }
        }

        private static void AddSubfolderToMethodPredicate()
        {
            if (SearchParameters == null || !SearchParameters.IncludeSubfolders || SearchParameters.SelectedFolderIdentities == null || !SearchParameters.SelectedFolderIdentities.Any())
                return;

            if (SearchParameters.SelectedFolderIdentities.Count() < 200)
            {
                var combinedFolderExpression = False<MethodTemplate>();
                MethodPredicate = MethodPredicate.And(SearchParameters.SelectedFolderIdentities.Aggregate(combinedFolderExpression, (current, folderId) => current.Or(m => m.Folder.FolderId == folderId)));
            }
            else
            {
                MethodPredicate = MethodPredicate.And(r => SearchParameters.SelectedFolderIdentities.Contains(r.Folder.FolderId));
            }
        }

        private static void AddSubfolderToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.IncludeSubfolders || SearchParameters.SelectedFolderIdentities == null || !SearchParameters.SelectedFolderIdentities.Any())
                return;

            if (SearchParameters.SelectedFolderIdentities.Count() < 200)
            {
                var combinedFolderExpression = False<Evaluation>();
                EvalPredicate = EvalPredicate.And(SearchParameters.SelectedFolderIdentities.Aggregate(combinedFolderExpression, (current, folderId) => current.Or(e => e.Folder.FolderId == folderId)));
            }
            else
            {
                EvalPredicate = EvalPredicate.And(r => SearchParameters.SelectedFolderIdentities.Contains(r.Folder.FolderId));
            }
        }

        private static void AddSubfolderToEvalMethodPredicate()
        {
            if (SearchParameters == null || !SearchParameters.IncludeSubfolders || SearchParameters.SelectedFolderIdentities == null || !SearchParameters.SelectedFolderIdentities.Any())
                return;

            if (SearchParameters.SelectedFolderIdentities.Count() < 200)
            {
                var combinedFolderExpression = False<EvaluationTemplate>();
                EvalMethodPredicate = EvalMethodPredicate.And(SearchParameters.SelectedFolderIdentities.Aggregate(combinedFolderExpression, (current, folderId) => current.Or(e => e.Folder.FolderId == folderId)));
            }
            else
            {
                EvalMethodPredicate = EvalMethodPredicate.And(r => SearchParameters.SelectedFolderIdentities.Contains(r.Folder.FolderId));
            }
        }

        /// <summary>
        /// Only applies in service mode with at least one test type selected. The selected types
        /// are ORed, and the result is ANDed into the predicate.
        /// </summary>
        private static void AddServiceModeToEvalPredicate()
        {
            if (SearchParameters == null || !SearchParameters.IsServiceMode || (!SearchParameters.SearchAba && !SearchParameters.SearchCapture && !SearchParameters.SearchKinetic))
                return;

            var combinedModeExpression = False<Evaluation>();
            if (SearchParameters.SearchAba)
            {
                combinedModeExpression = combinedModeExpression.Or(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == CycleType.BufferRampPerformanceCheck)))));
            }
            if (SearchParameters.SearchCapture)
            {
                combinedModeExpression = combinedModeExpression.Or(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == CycleType.ServiceModeCapture)))));
            }
            if (SearchParameters.SearchKinetic)
            {
                // The kinetic test needs a regular dual inject or dual sample with a dissociation
                // time over 60. A value of exactly 60 does not match.
                combinedModeExpression = combinedModeExpression.Or(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.DissociationTime > 60 && (i.InjectType == CycleType.RegularDualInject || i.InjectType == CycleType.DualSample))))));
            }

            EvalPredicate = EvalPredicate.And(combinedModeExpression);
        }

        private static void AddServiceModeToRunPredicate()
        {
            if (SearchParameters == null || !SearchParameters.IsServiceMode || (!SearchParameters.SearchAba && !SearchParameters.SearchCapture && !SearchParameters.SearchKinetic))
                return;

            var combinedModeExpression = False<Run>();
            if (SearchParameters.SearchAba)
            {
                combinedModeExpression = combinedModeExpression.Or(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == CycleType.BufferRampPerformanceCheck))));
            }
            if (SearchParameters.SearchCapture)
            {
                combinedModeExpression = combinedModeExpression.Or(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == CycleType.ServiceModeCapture))));
            }
            if (SearchParameters.SearchKinetic)
            {
                combinedModeExpression = combinedModeExpression.Or(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.DissociationTime > 60 && (i.InjectType == CycleType.RegularDualInject || i.InjectType == CycleType.DualSample)))));
            }

            RunPredicate = RunPredicate.And(combinedModeExpression);
        }

    }
}
