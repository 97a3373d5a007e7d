using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Solrato.Platform20.Common.AssayManagement
{
    /// <summary>
    /// Turns SearchParameters into the four filters the search readers run. Every value a filter
    /// needs is copied into the expression when it is built, so two searches never share state.
    /// </summary>
    public static class PredicateBuilder
    {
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
        /// Entry point. Each text term is parsed first (see ParseSearchString); an empty term or a
        /// Guid term that is no Guid is marked invalid and left out. An item type missing from
        /// TypeFilter gets a filter that matches nothing.
        /// </summary>
        public static SearchPredicates MakePredicates(SearchParameters searchParameters, IEnumerable<InstrumentType> supportedInstrumentTypes)
        {
            foreach (var parameter in searchParameters.Parameters)
            {
                parameter.UpdateValues(ParseSearchString(parameter.Value), v => !string.IsNullOrEmpty(v));
            }

            foreach (var parameter in searchParameters.ParameterGuids)
            {
                parameter.UpdateValues((Guid.TryParse(parameter.Value?.Trim(), out var guid) ? guid : null, new List<Guid?>()), v => v.HasValue);
            }

            return new SearchPredicates
            {
                RunPredicate = ConstructRunPredicate(searchParameters),
                MethodPredicate = ConstructMethodPredicate(searchParameters, supportedInstrumentTypes),
                EvalPredicate = ConstructEvalPredicate(searchParameters),
                EvalMethodPredicate = ConstructEvalMethodPredicate(searchParameters)
            };
        }

        /// <summary>
        /// A value wrapped in double quotes is one phrase: "\"cerb speed\"" gives the single term
        /// cerb speed. Otherwise the whole text is tried and, when it holds more than one word,
        /// every word as well, which gives more hits than an exact match.
        /// </summary>
        private static (string Value, IList<string> Values) ParseSearchString(string value)
        {
            value = (value ?? string.Empty).Trim();
            if (value.Length > 1 && value.StartsWith("\"", StringComparison.Ordinal) && value.EndsWith("\"", StringComparison.Ordinal))
            {
                value = value.Substring(1, value.Length - 2);
                return (value, new List<string> { value });
            }

            var words = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return (value, words.Length > 1 ? new[] { value }.Concat(words).ToList() : new List<string> { value });
        }

        /// <summary>
        /// Each valid term matches when its field contains any of its values. Terms are joined
        /// left to right: a term with UseOr is ORed to what came before, any other is ANDed. A
        /// field the item type does not have matches nothing. Without terms the filter is true.
        /// </summary>
        private static Expression<Func<T, bool>> TextPredicate<T>(SearchParameters searchParameters, Func<SearchParameterType, string, Expression<Func<T, bool>>> field, Func<Guid, Expression<Func<T, bool>>> id)
        {
            Expression<Func<T, bool>> result = null;
            var terms = searchParameters.Parameters.Where(p => p.IsValidSearchParameter)
                .Select(p => (p.UseOr, Match: p.SearchValues.Aggregate(False<T>(), (current, value) => current.Or(field(p.SearchParameterType, value) ?? False<T>()))))
                .Concat(searchParameters.ParameterGuids.Where(p => p.IsValidSearchParameter)
                .Select(p => (p.UseOr, Match: id(p.SearchValue.Value))));
            foreach (var term in terms)
            {
                result = result == null ? term.Match : term.UseOr ? result.Or(term.Match) : result.And(term.Match);
            }

            return result ?? True<T>();
        }

        private static Expression<Func<Run, bool>> RunField(SearchParameterType type, string value)
        {
            switch (type)
            {
                case SearchParameterType.Name:
                    return r => r.Name.Contains(value);
                case SearchParameterType.Description:
                    return r => r.Description.Contains(value);
                case SearchParameterType.PublishedProcedure:
                    return r => r.PublishedVersion.PublishedProcedure.Name.Contains(value);
                case SearchParameterType.Ligand:
                    // A spot on the run's chip must carry the ligand and belong to this run.
                    return r => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(value) && cs.RunId == r.RunId);
                case SearchParameterType.Solution:
                    return r => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(value) || d.MixSolution.Contains(value))));
                default:
                    return null;
            }
        }

        private static Expression<Func<MethodTemplate, bool>> MethodField(SearchParameterType type, string value)
        {
            switch (type)
            {
                case SearchParameterType.Name:
                    return m => m.Name.Contains(value);
                case SearchParameterType.Description:
                    return m => m.Description.Contains(value);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Description comes from EvaluationData when it is present, else from the highest
        /// numbered data version. Published procedure, ligand and solution come through the runs.
        /// </summary>
        private static Expression<Func<Evaluation, bool>> EvalField(SearchParameterType type, string value)
        {
            switch (type)
            {
                case SearchParameterType.Name:
                    return e => e.Name.Contains(value);
                case SearchParameterType.Description:
                    return e => (e.EvaluationData != null && e.EvaluationData.Description.Contains(value)) ||
                                (e.EvaluationData == null && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Description.Contains(value));
                case SearchParameterType.PublishedProcedure:
                case SearchParameterType.Ligand:
                case SearchParameterType.Solution:
                    var runField = RunField(type, value);
                    return e => e.Runs.AsQueryable().Any(runField);
                default:
                    return null;
            }
        }

        private static Expression<Func<EvaluationTemplate, bool>> EvalMethodField(SearchParameterType type, string value)
        {
            switch (type)
            {
                case SearchParameterType.Name:
                    return m => m.Name.Contains(value);
                case SearchParameterType.Description:
                    return m => m.Description.Contains(value);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Outside service mode only runs whose type needs no service mode are kept, and the GxP
        /// mode applies: a run counts as GxP when it has a published version; GxpAndTools also
        /// keeps the system check tool run.
        /// </summary>
        private static Expression<Func<Run, bool>> ConstructRunPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.Run))
            {
                return False<Run>();
            }

            var predicate = True<Run>().And(TextPredicate<Run>(searchParameters, RunField, id => r => r.RunId == id));
            if (!searchParameters.IsServiceMode)
            {
                predicate = predicate.And(r => r.RunType.ServiceModeRequired == false);
                if (searchParameters.GxPItemsMode == GxPItemsMode.GxpAndTools)
                {
                    predicate = predicate.And(r => (r.PublishedVersion != null) || ((r.RunType.Application == "ToolDriver") && (r.RunType.TypeOfRun == "SystemCheck112")));
                }
                else if (searchParameters.GxPItemsMode == GxPItemsMode.GxpOnly)
                {
                    predicate = predicate.And(r => r.PublishedVersion != null);
                }
                else if (searchParameters.GxPItemsMode == GxPItemsMode.NormalOnly)
                {
                    predicate = predicate.And(r => r.PublishedVersion == null);
                }
            }

            if (searchParameters.SearchDate && searchParameters.FromDate.HasValue)
            {
                var fromDate = searchParameters.FromDate.Value;
                predicate = predicate.And(r => r.ModifiedDate >= fromDate);
            }

            if (searchParameters.SearchDate && searchParameters.ToDate.HasValue)
            {
                var toDate = searchParameters.ToDate.Value;
                predicate = predicate.And(r => r.ModifiedDate <= toDate);
            }

            if (searchParameters.SearchInstruments)
            {
                // An empty instrument list matches nothing.
                predicate = predicate.And(searchParameters.SearchInstrumentsList.Select(i => i.InstrumentId).Aggregate(False<Run>(), (current, instrumentId) => current.Or(r => r.Instrument.InstrumentId == instrumentId)));
            }

            predicate = predicate.And(FolderPredicate<Run>(searchParameters, folderId => r => r.Folder.FolderId == folderId, folders => r => folders.Contains(r.Folder.FolderId)));

            if (searchParameters.SearchUsers)
            {
                // Only the user who last modified the run is checked.
                predicate = predicate.And(searchParameters.SearchUsersList.Select(u => u.UserId).Aggregate(False<Run>(), (current, userId) => current.Or(r => r.ModifiedBySolratoUser.UserId == userId)));
            }

            var serviceTest = ServiceTestPredicate(searchParameters);
            return serviceTest == null ? predicate : predicate.And(r => r.Cycles.AsQueryable().Any(serviceTest));
        }

        /// <summary>
        /// Outside service mode, templates that need service mode to be seen are hidden, and a
        /// template shows only if, within the 1-needle or 8-needle family, the highest supported
        /// instrument type is at least the lowest type the template supports (as in the folder
        /// view).
        /// </summary>
        private static Expression<Func<MethodTemplate, bool>> ConstructMethodPredicate(SearchParameters searchParameters, IEnumerable<InstrumentType> supportedInstrumentTypes)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.Method))
            {
                return False<MethodTemplate>();
            }

            var predicate = True<MethodTemplate>().And(TextPredicate<MethodTemplate>(searchParameters, MethodField, id => m => m.MethodTemplateId == id));
            if (!searchParameters.IsServiceMode)
            {
                var series1 = InstrumentTypeFamilies.SolratoSeries1InstrumentTypes.ToList();
                var series8 = InstrumentTypeFamilies.SolratoSeries8InstrumentTypes.ToList();
                var series1Max = supportedInstrumentTypes.Where(t => series1.Contains(t)).Select(t => (InstrumentType?)t).Max();
                var series8Max = supportedInstrumentTypes.Where(t => series8.Contains(t)).Select(t => (InstrumentType?)t).Max();
                predicate = predicate.And(m => !m.IsServiceModeRequiredToView
                    && (series1Max >= m.SupportedInstrumentTypes.Where(y => series1.Contains(y.InstrumentType)).Select(y => (InstrumentType?)y.InstrumentType).Min()
                        || series8Max >= m.SupportedInstrumentTypes.Where(y => series8.Contains(y.InstrumentType)).Select(y => (InstrumentType?)y.InstrumentType).Min()));
            }

            if (searchParameters.SearchDate && searchParameters.FromDate.HasValue)
            {
                var fromDate = searchParameters.FromDate.Value;
                predicate = predicate.And(m => m.ModifiedDate >= fromDate);
            }

            if (searchParameters.SearchDate && searchParameters.ToDate.HasValue)
            {
                var toDate = searchParameters.ToDate.Value;
                predicate = predicate.And(m => m.ModifiedDate <= toDate);
            }

            predicate = predicate.And(FolderPredicate<MethodTemplate>(searchParameters, folderId => m => m.Folder.FolderId == folderId, folders => m => folders.Contains(m.Folder.FolderId)));

            if (searchParameters.SearchUsers)
            {
                predicate = predicate.And(searchParameters.SearchUsersList.Select(u => u.UserId).Aggregate(False<MethodTemplate>(), (current, userId) => current.Or(m => m.SolratoUserModifiedBy.UserId == userId)));
            }

            return predicate;
        }

        /// <summary>
        /// Same structure as the run filter. Outside service mode every run of the evaluation must
        /// need no service mode (an evaluation without runs passes), and GxP comes from IsGxpMode.
        /// Dates and the modifying user come from EvaluationData, else from the latest data
        /// version.
        /// </summary>
        private static Expression<Func<Evaluation, bool>> ConstructEvalPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.Evaluation))
            {
                return False<Evaluation>();
            }

            var predicate = True<Evaluation>().And(TextPredicate<Evaluation>(searchParameters, EvalField, id => e => e.EvaluationId == id));
            if (!searchParameters.IsServiceMode)
            {
                predicate = predicate.And(e => e.Runs.All(r => r.RunType.ServiceModeRequired == false));
                if (searchParameters.GxPItemsMode == GxPItemsMode.GxpAndTools || searchParameters.GxPItemsMode == GxPItemsMode.GxpOnly)
                {
                    predicate = predicate.And(e => e.IsGxpMode == true);
                }
                else if (searchParameters.GxPItemsMode == GxPItemsMode.NormalOnly)
                {
                    predicate = predicate.And(e => e.IsGxpMode == false);
                }
            }

            if (searchParameters.SearchDate && searchParameters.FromDate.HasValue)
            {
                var fromDate = searchParameters.FromDate.Value;
                predicate = predicate.And(e => (e.EvaluationData != null && e.EvaluationData.ModifiedDate >= fromDate) ||
                                               (e.EvaluationData == null && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().ModifiedDate >= fromDate));
            }

            if (searchParameters.SearchDate && searchParameters.ToDate.HasValue)
            {
                var toDate = searchParameters.ToDate.Value;
                predicate = predicate.And(e => (e.EvaluationData != null && e.EvaluationData.ModifiedDate <= toDate) ||
                                               (e.EvaluationData == null && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().ModifiedDate <= toDate));
            }

            if (searchParameters.SearchInstruments)
            {
                // The evaluation matches if any of its runs used a listed instrument.
                predicate = predicate.And(searchParameters.SearchInstrumentsList.Select(i => i.InstrumentId).Aggregate(False<Evaluation>(), (current, instrumentId) => current.Or(e => e.Runs.Any(r => r.Instrument.InstrumentId == instrumentId))));
            }

            predicate = predicate.And(FolderPredicate<Evaluation>(searchParameters, folderId => e => e.Folder.FolderId == folderId, folders => e => folders.Contains(e.Folder.FolderId)));

            if (searchParameters.SearchUsers)
            {
                predicate = predicate.And(searchParameters.SearchUsersList.Select(u => u.UserId).Aggregate(False<Evaluation>(), (current, userId) => current.Or(e =>
                    (e.EvaluationData != null && e.EvaluationData.SolratoUserModifiedBy.UserId == userId) ||
                    (e.EvaluationData == null && e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().SolratoUserModifiedBy.UserId == userId))));
            }

            var serviceTest = ServiceTestPredicate(searchParameters);
            return serviceTest == null ? predicate : predicate.And(e => e.Runs.Any(r => r.Cycles.AsQueryable().Any(serviceTest)));
        }

        /// <summary>
        /// Only text, date, folder and user filters apply to evaluation methods.
        /// </summary>
        private static Expression<Func<EvaluationTemplate, bool>> ConstructEvalMethodPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.TypeFilter.Contains(SearchItemType.EvaluationMethod))
            {
                return False<EvaluationTemplate>();
            }

            var predicate = True<EvaluationTemplate>().And(TextPredicate<EvaluationTemplate>(searchParameters, EvalMethodField, id => m => m.EvaluationTemplateId == id));
            if (searchParameters.SearchDate && searchParameters.FromDate.HasValue)
            {
                var fromDate = searchParameters.FromDate.Value;
                predicate = predicate.And(m => m.ModifiedDate >= fromDate);
            }

            if (searchParameters.SearchDate && searchParameters.ToDate.HasValue)
            {
                var toDate = searchParameters.ToDate.Value;
                predicate = predicate.And(m => m.ModifiedDate <= toDate);
            }

            predicate = predicate.And(FolderPredicate<EvaluationTemplate>(searchParameters, folderId => m => m.Folder.FolderId == folderId, folders => m => folders.Contains(m.Folder.FolderId)));

            if (searchParameters.SearchUsers)
            {
                predicate = predicate.And(searchParameters.SearchUsersList.Select(u => u.UserId).Aggregate(False<EvaluationTemplate>(), (current, userId) => current.Or(m => m.ModifiedBySolratoUser.UserId == userId)));
            }

            return predicate;
        }

        /// <summary>
        /// Only applies with IncludeSubfolders and a non-empty folder list. Below 200 folders the
        /// filter is a chain of equality tests ORed together; from 200 on it is one Contains over
        /// the list.
        /// </summary>
        private static Expression<Func<T, bool>> FolderPredicate<T>(SearchParameters searchParameters, Func<Guid, Expression<Func<T, bool>>> inFolder, Func<List<Guid>, Expression<Func<T, bool>>> inFolders)
        {
            var folders = searchParameters.SelectedFolderIdentities?.ToList();
            if (!searchParameters.IncludeSubfolders || folders == null || folders.Count == 0)
            {
                return True<T>();
            }

            return folders.Count < 200 ? folders.Aggregate(False<T>(), (current, folderId) => current.Or(inFolder(folderId))) : inFolders(folders);
        }

        /// <summary>
        /// Only in service mode with at least one test type selected: a cycle matches when one of
        /// its injections is of a selected test. The kinetic test needs a dual injection with a
        /// dissociation time over 60.
        /// </summary>
        private static Expression<Func<Cycle, bool>> ServiceTestPredicate(SearchParameters searchParameters)
        {
            if (!searchParameters.IsServiceMode || (!searchParameters.SearchAba && !searchParameters.SearchCapture && !searchParameters.SearchKinetic))
            {
                return null;
            }

            var predicate = False<Cycle>();
            if (searchParameters.SearchAba)
            {
                predicate = predicate.Or(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == InjectionType.Aba)));
            }

            if (searchParameters.SearchCapture)
            {
                predicate = predicate.Or(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == InjectionType.Capture)));
            }

            if (searchParameters.SearchKinetic)
            {
                predicate = predicate.Or(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.DissociationTime > 60 && i.InjectType == InjectionType.Dual)));
            }

            return predicate;
        }
    }
}
