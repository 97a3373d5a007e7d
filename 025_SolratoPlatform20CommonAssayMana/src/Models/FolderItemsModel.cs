/*
 * Turns page requests from the folder views into calls on the AssayManager's readers and wraps
 * each paged result in its matching paged-list type. Every Get method first converts the shown
 * page into a number of items to skip. It then passes that skip and the page size to a reader, and
 * most also pass the current sort column and direction. The sort column is held in its data-layer
 * form and converted by member name whenever it is read or written, so both enums must keep
 * matching names.
 */
namespace Solrato.Platform20.Common.AssayManagement.Models {
    using System;
    using Solrato.Platform20.Common.AssayManagement.Business;
    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.AssayManagement.Enums;
    using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
    
    public class FolderItemsModel {
        protected AssayManager AssayManager { get; set; }

        /// <summary>
        /// Holds the data-layer sort column that is passed straight to the readers; until
        /// SortColumn is set, it is the default value of its type.
        /// </summary>
        private PagedListSortColumnDal SortColumnDal {
            get; set;
        }

        public PagedListSortColumn SortColumn {
            get {
                // Maps by member name in both directions; a name missing on the other side makes
                // MapByName throw.
                return SortColumnDal.MapByName<PagedListSortColumn>();
            }
            set {
                SortColumnDal = value.MapByName<PagedListSortColumnDal>(); 
            }
        }

        public FolderItemsModel(AssayManager assayManager) {
            AssayManager = assayManager;
        }
       
        public SearchResultsPagedList GetPagedSearchResults(bool keepPage, int shownPage, int pageSize, bool isAscending) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new SearchResultsPagedList(AssayManager.SearchReader.GetPagedSearchResults(skip, pageSize, SortColumnDal, isAscending));
        }

        public RunItemsPagedList GetPagedRunsByFolderId(bool keepPage, int shownPage, int pageSize, bool isAscending, Guid selectedFolderId, bool isServiceMode, GxPItemsMode gxPItemsMode) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new RunItemsPagedList(AssayManager.RunReader.GetPagedRunsByFolderIdService(selectedFolderId, skip, pageSize, SortColumnDal, isAscending, isServiceMode, gxPItemsMode));
        }

        public EvaluationItemsPagedList GetPagedEvaluationsByFolderId(bool keepPage, int shownPage, int pageSize, bool isAscending, Guid selectedFolderId, bool isServiceMode, GxPItemsMode gxPItemsMode) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new EvaluationItemsPagedList(AssayManager.EvaluationReader.GetPagedEvaluationsByFolderIdService(selectedFolderId, skip, pageSize, SortColumnDal, isAscending, isServiceMode, gxPItemsMode));
        }

        /// <summary>
        /// Versions are fetched without a sort column or direction, so the SortColumn setting has
        /// no effect here.
        /// </summary>
        public EvaluationItemsPagedList GetPagedEvaluationVersions(bool keepPage, int shownPage, int pageSize, Guid selectedEvaluationId) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new EvaluationItemsPagedList(AssayManager.EvaluationReader.GetPagedEvaluationVersionsService(selectedEvaluationId, skip, pageSize));
        }

        public RunMethodItemsPagedList GetPagedMethodTemplateByFolderId(bool keepPage, int shownPage, int pageSize, bool isAscending, Guid selectedFolderId, bool isServiceMode) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            // Method templates are also filtered by the instrument types currently supported in
            // the AssayManager's filter settings.
            return new RunMethodItemsPagedList(AssayManager.RunMethodReader.GetPagedMethodTemplateByFolderIdService(selectedFolderId, skip, pageSize, SortColumnDal, isAscending, isServiceMode, AssayManager.InstrumentTypeFilterSettings.SupportedInstrumentTypes));
        }

        public EvaluationMethodItemsPagedList GetPagedEvaluationTemplateByFolderId(bool keepPage, int shownPage, int pageSize, bool isAscending, Guid selectedFolderId) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new EvaluationMethodItemsPagedList(AssayManager.EvaluationMethodReader.GetPagedEvaluationsTemplateByFolderIdService(selectedFolderId, skip, pageSize, SortColumnDal, isAscending));
        }

        public PublishedProcedureBrowseDataItemsPagedList GetPagedActivePublishedProcedureByFolderId(bool keepPage, int shownPage, int pageSize, bool isAscending, Guid selectedFolderId) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new PublishedProcedureBrowseDataItemsPagedList(AssayManager.ProcedureReader.GetPagedActivePublishedProcedureByFolderIdService(selectedFolderId, skip, pageSize, SortColumnDal, isAscending));
        }

        public PublishedProcedureItemsPagedList GetPagedPublishedProcedureByFolderId(bool keepPage, int shownPage, int pageSize, bool isAscending, Guid selectedFolderId) {
            var skip = CalculateItemSkipCount(keepPage, shownPage, pageSize);
            return new PublishedProcedureItemsPagedList(AssayManager.ProcedureReader.GetPagedPublishedProcedureByFolderIdService(selectedFolderId, skip, pageSize, SortColumnDal, isAscending));
        }

        /// <summary>
        /// Returns zero unless keepPage is set, so a new query starts on the first page. With
        /// keepPage, shownPage 3 and pageSize 20, the skip is (3 - 1) * 20 = 40; a shownPage below
        /// 1 also gives zero.
        /// </summary>
        private static int CalculateItemSkipCount(bool keepPage, int shownPage, int pageSize) {
            var skip = 0;
            if (keepPage) {
                skip = (shownPage < 1) ? 0 : (shownPage - 1) * pageSize;
            }
            return skip;
        }
    }
}
