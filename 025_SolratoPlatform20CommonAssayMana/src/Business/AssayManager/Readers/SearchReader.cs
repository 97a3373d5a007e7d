/*
 * Runs a paged search through the current AssayManagerService, using the run, method, evaluation
 * and evaluation method predicates held in SearchPredicates, and maps the mixed results to
 * IBrowseDataItem. Evaluation items on the page then receive an ArtifactStatus from
 * EvaluationArtifactStatusReader; other item kinds are left as mapped.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class SearchReader : ISearchReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;
        private readonly EvaluationArtifactStatusReader _evaluationArtifactStatusReader;
        /// <summary>
        /// Must be set before GetPagedSearchResults, which reads its predicates without a null
        /// check.
        /// </summary>
        public SearchPredicates SearchPredicates { get; set; }



        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;


        internal SearchReader(ServiceInstanceHandler serviceInstanceHandler, EvaluationArtifactStatusReader evaluationArtifactStatusReader)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
            _evaluationArtifactStatusReader = evaluationArtifactStatusReader;
        }


        public virtual PagedList<IBrowseDataItem> GetPagedSearchResults(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            var searchResult = BrowseDataMapper.MapBrowseDataItem(Service.SearchReader.GetPagedSearchResults(skip, take, sortColumn, ascendingOrder, SearchPredicates.RunPredicate, SearchPredicates.MethodPredicate, SearchPredicates.EvalPredicate, SearchPredicates.EvalMethodPredicate));
            SetEvaluationArtifactStatus(searchResult.Items);
            return searchResult;
        }

        private void SetEvaluationArtifactStatus(IEnumerable<IBrowseDataItem> browseDataItems)
        {
            // Filters the page down to EvaluationBrowseData; the query is lazy and is enumerated
            // only if the status reader has a provider.
            var evaluationBrowseData = browseDataItems.Where(b => b is EvaluationBrowseData).Cast<EvaluationBrowseData>();
            _evaluationArtifactStatusReader.SetArtifactStatus(evaluationBrowseData);
        }
    }
}
