using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Membership.Security;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Models.Legacy;
using Solrato.Platform20.DAL.Entity.Version.Conversion;
using Solrato.Platform20.DAL.Entity.Version.Current;


namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        #region Public method
        /// <summary>
        /// Retrieves all published procedures within the specific folder 
        /// </summary>
        /// <param name="selectedFolderId"></param>
        /// <param name="skip">Sets the number of elements to skip</param>
        /// <param name="take">Sets the number of elements to take</param>
        /// <param name="sortColumn"></param>
        /// <param name="ascendingOrder"></param>
        /// <returns></returns>        
        public PagedList<PublishedProcedure> GetPagedPublidshedProceduresByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // Database errors are translated in one place, so callers see the same exceptions from
            // both list methods.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetPagedPublidshedProceduresByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            });
        }

        /// <summary>
        /// Returns every procedure in the folder with only its highest-numbered version attached,
        /// whatever that version's status or date.
        /// </summary>
        private PagedList<PublishedProcedure> GetPagedPublidshedProceduresByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // Merged all publisheProcedures with all publishedVersion for distinct publishedProcedures
            var allPublishedVersion = _context.PublishedVersions.Where(x => x.PublishedProcedure.Folder.FolderId == selectedFolderId)
                .GroupBy(q => q.PublishedProcedureId).Select(q => q.FirstOrDefault(r => r.VersionNumber == q.Max(t => t.VersionNumber))).Include(r => r.CreatedBy).Include(r => r.Version);

            // Query for only the published procedure no tracking
            var allPublishedProceduresQuery = _context.PublishedProcedures.Where(proc => proc.FolderId == selectedFolderId).AsNoTracking().Include(r => r.Folder);

            // Sorts based off of header info selected in browse view
            var allUnhydratedPublishedProceduresQuery = SortPublishedProcedures(sortColumn, ascendingOrder, allPublishedProceduresQuery.Select(proc => proc.PublishedVersions.OrderByDescending(v => v.VersionNumber).FirstOrDefault()), allPublishedProceduresQuery);

            // take the subset for the number of records that we need
            var takeQuery = allUnhydratedPublishedProceduresQuery.Skip(skip).Take(take);

            // Associate the published procedures with published versions that we need
            var publishedVersions = allPublishedVersion.Where(x => takeQuery.Any(z => z.PublishedProcedureId == x.PublishedProcedureId)).AsNoTracking().ToList();

            // Materializing runs the paged query once; the sort must be stable for the Skip/Take
            // to give consistent pages.
            var hydratedPublishedprocedures = takeQuery.ToList();

            // The count runs as a separate query, so rows changing between the two queries can
            // make it disagree with the page.
            var pagedList = new PagedList<PublishedProcedure>
            {
                TotalCount = allUnhydratedPublishedProceduresQuery.Count()
            };

            // test if we associate published procedures with the published versions
            foreach (var publishedProcedure in hydratedPublishedprocedures)
            {
                // Absent only if a procedure has no version at all; the procedure is then returned
                // with an empty version list instead of being dropped.
                var currentPublishedVersion = publishedVersions.FirstOrDefault(x => x.PublishedProcedureId == publishedProcedure.PublishedProcedureId);
                if (currentPublishedVersion != null)
                {
                    // The versions were loaded untracked, so adding them here changes only the
                    // in-memory procedure, not the database.
                    publishedProcedure.PublishedVersions.Add(currentPublishedVersion);
                }
            }
            // The page keeps the order produced by SortPublishedProcedures; the association loop
            // does not reorder it.
            pagedList.Entities.AddRange(hydratedPublishedprocedures);
            return pagedList;
        }

        /// <summary>
        /// Retrieves all published procedures within the specific folder 
        /// </summary>
        /// <param name="selectedFolderId"></param>
        /// <param name="skip">Sets the number of elements to skip</param>
        /// <param name="take">Sets the number of elements to take</param>
        /// <param name="sortColumn"></param>
        /// <param name="ascendingOrder"></param>
        /// <returns></returns>        
        public PagedList<PublishedProcedureBrowseDataDal> GetPagedActivePublishedProceduresByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // Uses the same exception handling as the full list so both browse views fail the same
            // way.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetPagedActivePublidshedProcedureByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            });
        }

        /// <summary>
        /// Retrieves all published procedures within the specific folder 
        /// </summary>
        /// <param name="selectedFolderId"></param>
        /// <param name="skip">Sets the number of elements to skip</param>
        /// <param name="take">Sets the number of elements to take</param>
        /// <param name="sortColumn"></param>
        /// <param name="ascendingOrder"></param>
        /// <returns></returns>        
        internal PagedList<PublishedProcedureBrowseDataDal> GetPagedActivePublidshedProcedureByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // Keeps, per procedure, the highest version whose effective date has already passed
            // and whose number is above the highest Active version (0 when none is Active).
            // Example: Active v3 plus v4 and v5 both effective keeps v5; if v5 is still in the
            // future, v4 is kept.
            var queryActivePublishedVersions = _context.PublishedVersions.Where(x => x.PublishedProcedure.Folder.FolderId == selectedFolderId)
                .GroupBy(q => q.PublishedProcedureId)
                .SelectMany(q => q.Where(r => r.VersionNumber > (q.Any(x => x.Status == PublishedStatus.Active) ? q.Where(x => x.Status == PublishedStatus.Active).Max(x => x.VersionNumber) : 0) && r.EffectiveDate < DateTimeOffset.Now).OrderByDescending(x => x.VersionNumber).Take(1).Select(r => r));
            var queryActivePublishedVersionsWithDetails = queryActivePublishedVersions
               .Include(r => r.CreatedBy)
               .Include(r => r.Version);
            // Only procedures that have such a newer effective version are listed, so a procedure
            // whose newest effective version is the Active one does not appear.
            var allPublishedProceduresQuery = _context.PublishedProcedures.Where(r => r.Folder.FolderId == selectedFolderId
                && queryActivePublishedVersions.Any(x => x.PublishedProcedureId == r.PublishedProcedureId))
                .Include(r => r.Folder);

            // Sorts based off of header info selected in browse view
            var allUnhydratedPublishedProceduresQuery = SortPublishedProcedures(sortColumn, ascendingOrder, queryActivePublishedVersions, allPublishedProceduresQuery);

            // take the subset for the number of records that we need
            var takeQuery = allUnhydratedPublishedProceduresQuery.Skip(skip).Take(take);

            // Associate the published procedures with published versions that we need
            var publishedVersions = queryActivePublishedVersionsWithDetails.Where(x => takeQuery.Any(z => z.PublishedProcedureId == x.PublishedProcedureId)).AsNoTracking().ToList();

            // Procedures are materialized after the version query, so each page takes two round
            // trips plus one for the total count.
            var hydratedPublishedProceduresTakeQuery = takeQuery.ToList();



            // TotalCount counts the unpaged, filtered set, not the page, so callers can work out
            // the page count.
            var pagedList = new PagedList<PublishedProcedureBrowseDataDal>
            {
                TotalCount = allUnhydratedPublishedProceduresQuery.Count()
            };

            // test if we associate published procedures with the published versions
            foreach (var publishedProcedure in hydratedPublishedProceduresTakeQuery)
            {
                // publishedVersions holds at most one row per procedure, so the first match is the
                // only match.
                var currentPublishedVersion = publishedVersions.FirstOrDefault(x => x.PublishedProcedureId == publishedProcedure.PublishedProcedureId);
                if (currentPublishedVersion != null)
                {
                    // Attaching here means the browse factory sees only the single newer version,
                    // not the procedure's full version history.
                    publishedProcedure.PublishedVersions.Add(currentPublishedVersion);
                }
            }
            // Entities are handed out as browse entries, so nothing tracked by the context leaves
            // this method.
            pagedList.Entities.AddRange(hydratedPublishedProceduresTakeQuery.Select(BrowseDataFactory.CreatePublishedProcedureBrowseDataDal));
            return pagedList;
        }
        #endregion
    }
}
