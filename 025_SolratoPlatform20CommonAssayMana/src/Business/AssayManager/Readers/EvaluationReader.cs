/*
 * Reads evaluations through the current AssayManagerService and turns them into
 * EvaluationBrowseData. The single and by-id lookups only map, while the two paged queries also
 * pass the mapped page's items to EvaluationArtifactStatusReader, so those items carry an
 * ArtifactStatus when a signature provider is present. Mapping has to come before the status step
 * because the status is written onto the browse objects, not the DAL data.
 */
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class EvaluationReader : IEvaluationReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;
        private readonly EvaluationArtifactStatusReader _evaluationArtifactStatusReader;

        /// <summary>
        /// Resolved through the handler on each access, so a reset service is used from the next
        /// call on.
        /// </summary>
        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal EvaluationReader(ServiceInstanceHandler serviceInstanceHandler, EvaluationArtifactStatusReader evaluationArtifactStatusReader)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
            _evaluationArtifactStatusReader = evaluationArtifactStatusReader;
        }

        public EvaluationBrowseData GetEvaluation(Guid evaluationId)
        {
            // The second argument is false here, whereas GetLatestVersionEvaluations passes true
            // to GetEvaluations; a null result is passed on as null rather than mapped.
            var evaluation = Service.EvaluationReader.GetEvaluation(evaluationId, false);
            return evaluation != null ? BrowseDataMapper.CreateEvaluationBrowseData(evaluation) : null;
        }

        public IEnumerable<EvaluationBrowseData> GetLatestVersionEvaluations(IEnumerable<Guid> evaluationIds)
        {
            // Select is lazy: items are mapped only when the caller enumerates, and no artifact
            // status is set on them.
            return Service.EvaluationReader.GetEvaluations(evaluationIds, true).Select(BrowseDataMapper.CreateEvaluationBrowseData);
        }

        public PagedList<EvaluationBrowseData> GetPagedEvaluationsByFolderIdService(Guid selectedFolderId, int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsMode gxPItemsMode)
        {

            // The GxP mode is converted to the DAL enum with MapByName before the query is sent.
            var evaluationList =  BrowseDataMapper.MapToEvaluationBrowseDataFromDalData(Service.EvaluationReader.GetPagedEvaluationsByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, gxPItemsMode.MapByName<GxPItemsModeDal>()));
            SetEvaluationArtifactStatus(evaluationList);
            return evaluationList;
        }

        public PagedList<EvaluationBrowseData> GetPagedEvaluationVersionsService(Guid selectedEvaluationId, int skip,
            int take)
        {
            var evaluationVersionList =
                BrowseDataMapper.MapToEvaluationBrowseDataFromDalData(
                    Service.EvaluationReader.GetPagedEvaluationVersions(selectedEvaluationId, skip, take));
            SetEvaluationArtifactStatus(evaluationVersionList);
            return evaluationVersionList;
        }

        private void SetEvaluationArtifactStatus(PagedList<EvaluationBrowseData> evaluationList)
        {
            _evaluationArtifactStatusReader.SetArtifactStatus(evaluationList.Items);
        }
    }
}
