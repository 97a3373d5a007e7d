/*
 * Builds one page of evaluation rows for browsing a folder. The base query from
 * EvaluationsInFolderQuery gets related user, folder and version data included, is ordered by the
 * requested column, and is then cut to the page with Skip and Take. Each row is projected from the
 * evaluation's current EvaluationData when it has one, and otherwise from its highest-numbered
 * EvaluationDataVersions entry. The rows are then mapped into EvaluationBrowseDataDal. A separate
 * count over the unpaged sorted query fills TotalCount, so callers get both the page and the full
 * number of matches.
 */
namespace Solrato.Platform20.DAL.Data.Service
{
    using System;

    using Solrato.Platform20.DAL.Data.Repositories;
    using Solrato.Platform20.DAL.Data.DbContexts;
    using Solrato.Platform20.DAL.Data.Service.BrowseData;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public partial class AssayManagerService : IDisposable
    {
        #region Methods

        /// <summary>
        /// The folder id, isServiceMode and gxPItemsMode go unchanged to EvaluationsInFolderQuery.
        /// skip is the number of sorted rows to pass over and take is the page size, so skip 20
        /// with take 10 returns rows 21 to 30 of the ordering.
        /// </summary>
        private PagedList<EvaluationBrowseDataDal> GetPagedEvaluationsByFolderIdHelperMethod(
            Guid selectedFolderId,
            int skip,
            int take,
            PagedListSortColumnDal sortColumn,
            bool ascendingOrder,
            bool isServiceMode,
            GxPItemsModeDal gxPItemsMode)
        {
            // The includes name the navigations that the later projection reads: the creator and
            // modifier users and Version, both on the current data and on every stored version,
            // plus the Folder.
            var selectEvaluationsInFolder = EvaluationsInFolderQuery(
                    selectedFolderId,
                    isServiceMode,
                    gxPItemsMode)
                .Include(e => e.EvaluationData.SolratoUserCreatedBy)
                .Include(e => e.EvaluationData.SolratoUserModifiedBy)
                .Include(e => e.Folder)
                .Include(v => v.EvaluationData.Version)
                .Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserCreatedBy))
                .Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserModifiedBy))
                .Include(e => e.EvaluationDataVersions.Select(r => r.Version));

            // Despite its name, this holds only the filtered and ordered query. Skip and Take are
            // applied afterwards, and Count is run on this query without them.
            IQueryable<Entity.Models.Evaluation> querySortedAndPaged;

            // Each branch attaches AsNoTracking, so the loaded evaluations are not tracked by the
            // context. The key selectors come from the GetLatest...Expression helpers, and each
            // sort column uses the same selector for both directions.
            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(r => r.Name).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(r => r.Name).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.Description:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestDescriptionExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestDescriptionExpression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.ModifiedDate:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestModifiedDateExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestModifiedDateExpression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.ModifiedBy:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestModifiedByExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestModifiedByExpression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.CreatedDate:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestCreatedDateExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestCreatedDateExpression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.CreatedBy:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestCreatedByExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestCreatedByExpression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.CreatedInSoftwareName:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestSoftwareNameExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestSoftwareNameExpression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.CreatedInVersion:
                    {
                        // The version sort is a four-level key in which each later component only
                        // breaks ties in the earlier ones. Ascending, components (2,1,…) come
                        // before (2,3,…). The ThenBy calls match the chosen direction, so
                        // descending reverses every level.
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestSoftwareVersion1Expression())
                                .ThenBy(GetLatestSoftwareVersion2Expression()).ThenBy(GetLatestSoftwareVersion3Expression())
                                .ThenBy(GetLatestSoftwareVersion4Expression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestSoftwareVersion1Expression())
                                .ThenByDescending(GetLatestSoftwareVersion2Expression()).ThenByDescending(GetLatestSoftwareVersion3Expression())
                                .ThenByDescending(GetLatestSoftwareVersion4Expression()).AsNoTracking();
                    }

                    break;
                case PagedListSortColumnDal.Type:
                    {
                        // The direction is inverted here. Ascending uses OrderByDescending on the
                        // bool, which puts GxP evaluations (true) first, while descending puts
                        // them last.
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderByDescending(e => e.IsGxpMode).AsNoTracking()
                            : selectEvaluationsInFolder.OrderBy(e => e.IsGxpMode).AsNoTracking();
                    }

                    break;
                // Any column not listed falls back to the modified-date ordering, the same as the
                // ModifiedDate case.
                default:
                    {
                        querySortedAndPaged = ascendingOrder
                            ? selectEvaluationsInFolder.OrderBy(GetLatestModifiedDateExpression()).AsNoTracking()
                            : selectEvaluationsInFolder.OrderByDescending(GetLatestModifiedDateExpression()).AsNoTracking();
                    }

                    break;
            }

            // Paging is applied after ordering, so the page is taken from the sorted sequence
            // rather than from storage order.
            var selectSortedPagedList = querySortedAndPaged.Skip(skip).Take(take);

            // ToList runs this projection as one query. Every field takes the current
            // EvaluationData when it exists, or else the version with the largest VersionNumber.
            // For example, an evaluation with no current data and versions 1, 2 and 3 yields
            // version 3's description, dates and users, VersionNumber 3 and IsReadOnlyVersion
            // true. An evaluation with current data yields VersionNumber 0 and IsReadOnlyVersion
            // false.
            var resultQueryList = selectSortedPagedList.Select(
                    e => new
                    {
                        e.EvaluationId,
                        e.Name,
                        e.IsGxpMode,
                        e.Folder,
                        Description = e.EvaluationData != null ? e.EvaluationData.Description : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Description,
                        Comment = e.EvaluationData != null ? e.EvaluationData.VersionDraftComment : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().VersionComment,
                        ModifiedDate = e.EvaluationData != null ? e.EvaluationData.ModifiedDate : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().ModifiedDate,
                        CreatedDate = e.EvaluationData != null ? e.EvaluationData.CreatedDate : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().CreatedDate,
                        ModifiedByUser = e.EvaluationData != null ? e.EvaluationData.SolratoUserModifiedBy : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().SolratoUserModifiedBy,
                        CreatedByUser = e.EvaluationData != null ? e.EvaluationData.SolratoUserCreatedBy : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().SolratoUserCreatedBy,
                        Version = e.EvaluationData != null ? e.EvaluationData.Version : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Version,
                        VersionNumber = e.EvaluationData != null ? 0 : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().VersionNumber,
                        IsReadOnlyVersion = e.EvaluationData == null
                    }).ToList();

            // This mapping runs in memory on the materialized rows. It reads Version.ProductName,
            // Version.SoftwareVersion and Folder.FolderId directly, so a row whose projected
            // Version or Folder is null throws a NullReferenceException. The Select is lazy and is
            // only enumerated by AddRange below.
            var resultList = resultQueryList.Select(
                x =>
                    {
                        return new EvaluationBrowseDataDal
                                   {
                                       Name = x.Name,
                                       EvaluationId = x.EvaluationId,
                                       Description = x.Description,
                                       Comment = x.Comment,
                                       ModifiedDate = x.ModifiedDate,
                                       CreatedDate = x.CreatedDate,
                                       CreatedByUser = x.CreatedByUser,
                                       ModifiedByUser = x.ModifiedByUser,
                                       SoftwareName = x.Version.ProductName,
                                       SoftwareVersion = x.Version.SoftwareVersion,
                                       VersionNumber = x.VersionNumber,
                                       IsReadOnlyVersion = x.IsReadOnlyVersion,
                                       IsGxPEvaluation = x.IsGxpMode,
                                       FolderId = x.Folder.FolderId
                                   };
                    });

            var pagedEvaluationCollection = new PagedList<EvaluationBrowseDataDal>();
            // Count issues its own database query over the filtered, sorted query without Skip and
            // Take. TotalCount is therefore the number of matching evaluations in the folder, not
            // the number on this page.
            pagedEvaluationCollection.TotalCount = querySortedAndPaged.Count();
            // Enumerating resultList here performs the in-memory mapping, so any exception from
            // that mapping surfaces at this line.
            pagedEvaluationCollection.Entities.AddRange(resultList);

            return pagedEvaluationCollection;
        }

        #endregion
    }
}
