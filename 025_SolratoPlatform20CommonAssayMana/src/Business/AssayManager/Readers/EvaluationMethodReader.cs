/*
 * Exposes a paged listing of evaluation method templates in a folder by forwarding to the current
 * AssayManagerService and mapping the DAL page to EvaluationMethodBrowseData.
 */
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class EvaluationMethodReader : IEvaluationMethodReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;

        /// <summary>
        /// Read on every call rather than cached, so a service replaced by
        /// ServiceInstanceHandler.ResetAssayManagerService is picked up by the next query.
        /// </summary>
        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal EvaluationMethodReader(ServiceInstanceHandler serviceInstanceHandler)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
        }

        /// <summary>
        /// Skip, take, sort column and direction are passed through unchanged; unlike the paged
        /// evaluation queries, no artifact status is filled in.
        /// </summary>
        public virtual PagedList<EvaluationMethodBrowseData> GetPagedEvaluationsTemplateByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return BrowseDataMapper.MapToEvaluationMethodBrowseDataFromDalData(Service.EvaluationMethodReader.GetPagedEvaluationTemplateByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder));
        }

    }
}
