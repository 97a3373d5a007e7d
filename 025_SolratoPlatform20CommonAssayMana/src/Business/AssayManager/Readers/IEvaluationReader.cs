/*
 * Contract for reading evaluations as browse data: a single evaluation by id, a set by ids, one
 * page of a folder's evaluations filtered by service mode and GxP mode, and one page of an
 * evaluation's versions. EvaluationReader implements it.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface IEvaluationReader
    {
        EvaluationBrowseData GetEvaluation(Guid evaluationId);

        IEnumerable<EvaluationBrowseData> GetLatestVersionEvaluations(IEnumerable<Guid> evaluationIds);

        PagedList<EvaluationBrowseData> GetPagedEvaluationsByFolderIdService(Guid selectedFolderId, int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode,
            GxPItemsMode gxPItemsMode);

        PagedList<EvaluationBrowseData> GetPagedEvaluationVersionsService(Guid selectedEvaluationId, int skip, int take);
    }
}
