/*
 * Reads published procedures from the database context and attaches one chosen published version
 * to each, returning them as browse data or as entities. GetPublishedProcedures loads procedures
 * by ID and attaches each one's highest-numbered version. The two paged readers filter by folder,
 * sort through SortPublishedProcedures, page with Skip/Take, and then fetch versions only for the
 * procedures on the page. The active variant picks, per procedure, the newest version above the
 * last cancelled one that is already effective and is either unsigned or has a non-rejected
 * approval; procedures without such a version are not listed. Wherever statuses are set or browse
 * data is built, the version is attached first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public class ProcedureReader
    {
        /// <summary>
        /// Holds the shared database context; the Context property reads it from the manager on
        /// every access instead of keeping its own copy.
        /// </summary>
        private readonly ContextManager _contextManager;

        private DatabaseContext Context
        {
            get { return _contextManager.Context; }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates readers and hands in the context manager
        /// they query through.
        /// </summary>
        internal ProcedureReader(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Reuses the list reader with a one-element ID list. An unknown ID gives null, and Single
        /// throws if more than one procedure comes back.
        /// </summary>
        public PublishedProcedureBrowseDataDal GetPublishedProcedure(Guid publishedProcedureId)
        {
            var publishedProcedure = GetPublishedProcedures(new List<Guid> { publishedProcedureId }).ToList();

            if (!publishedProcedure.Any())
            {
                return null;
            }

            return publishedProcedure.Single();
        }

        /// <summary>
        /// IDs with no matching procedure are simply absent from the result. One extra version
        /// query runs per loaded procedure, so the cost grows with the number of IDs.
        /// </summary>
        public IEnumerable<PublishedProcedureBrowseDataDal> GetPublishedProcedures(IEnumerable<Guid> publishedProcedureIds)
        {
            // get published procedures, without any published version
            var publishedProcedures =
                Context.PublishedProcedures.Where(proc => publishedProcedureIds.Contains(proc.PublishedProcedureId))
                    .AsNoTracking()
                    .Include(r => r.Folder).ToList();
            // add the last published version of each procedure as its single published version
            foreach (var publishedProcedure in publishedProcedures)
            {
                // The grouping in LastPublishedVersionsQuery yields one row per procedure ID, and
                // the predicate limits it to this ID, so SingleOrDefault sees at most one row. A
                // procedure with no versions gets nothing attached.
                var lastPublishedVersion =
                    LastPublishedVersionsQuery(PublishedVersionsProcedureIdPredicate(publishedProcedure.PublishedProcedureId))
                    .SingleOrDefault();
                if (lastPublishedVersion != null)
                {
                    publishedProcedure.PublishedVersions.Add(lastPublishedVersion);
                }
            }

            // Runs after the loop above, so the version just attached is part of each collection
            // the service updates.
            var versionStatusset = new PublishedProcedureVersionStatusService(_contextManager.Context);
            foreach (var publishedProcedure in publishedProcedures)
            {
                versionStatusset.SetPublishedVersionStatus(publishedProcedure.PublishedVersions);
            }

            // The projection is deferred. BrowseDataFactory runs when the caller enumerates, and
            // again on every later enumeration of the materialized list.
            return publishedProcedures.Select(BrowseDataFactory.CreatePublishedProcedureBrowseDataDal);
        }

        public PagedList<PublishedProcedure> GetPagedPublishedProceduresByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetPagedPublishedProceduresByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            });
        }

        /// <summary>
        /// For example, skip 20 and take 10 over a folder of 35 procedures sorted by name returns
        /// procedures 21 to 30. The PagedList is built from all 35 IDs in sort order, not from the
        /// page alone.
        /// </summary>
        private PagedList<PublishedProcedure> GetPagedPublishedProceduresByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            var query = Context.PublishedProcedures.Where(proc => proc.FolderId == selectedFolderId).AsNoTracking().Include(r => r.Folder);
            // The paged query has to be fully ordered before Skip/Take, because LINQ to Entities
            // rejects Skip on an unordered query. The version query passed here only feeds the
            // EffectiveDate, Revision and CreatedBy keys, so those keys come from the version
            // with the highest version number, the same one attached below.
            var orderedQuery = SortPublishedProcedures(sortColumn, ascendingOrder, query.Select(proc => proc.PublishedVersions.OrderByDescending(v => v.VersionNumber).FirstOrDefault()), query);

            // This is still an unexecuted query. It is materialized on the next line and reused as
            // a subquery below, so versions are fetched only for procedures on this page.
            var pageOrderedPublishedProceduresQuery = orderedQuery.Skip(skip).Take(take);

            // get the complete list - now at this point we need only the take quantity but at the dal level this is all we can do
            var publishedProcedures = pageOrderedPublishedProceduresQuery.ToList();

            // add the last published version of each procedure as its single published version
            var publishedVersions = LastPublishedVersionsQuery(PublishedProcedureFolderIdPredicate(selectedFolderId))
                .Where(x => pageOrderedPublishedProceduresQuery.Any(z => z.PublishedProcedureId == x.PublishedProcedureId))
                .AsNoTracking()
                .ToList();
            // Matching is done in memory against the fetched versions. A procedure with no
            // versions keeps an empty collection.
            foreach (var publishedProcedure in publishedProcedures)
            {
                var lastPublishedVersion = publishedVersions.FirstOrDefault(x => x.PublishedProcedureId == publishedProcedure.PublishedProcedureId);
                if (lastPublishedVersion != null)
                {
                    publishedProcedure.PublishedVersions.Add(lastPublishedVersion);
                }
            }

            // create the value we'll return
            var returnValue = new PagedList<Entity.Models.PublishedProcedure>(orderedQuery.Select(p => p.PublishedProcedureId).ToList());

            // add only the page we want
            returnValue.Items.AddRange(publishedProcedures);

            return returnValue;
        }

        /// <summary>
        /// Groups the filtered versions by procedure and keeps the row whose VersionNumber equals
        /// the group maximum; for example, versions 1, 2 and 4 give 4. FirstOrDefault keeps a
        /// single row if two share that maximum. The includes load the creator, the Version and the
        /// method template's supported instrument types.
        /// </summary>
        private IQueryable<PublishedVersion> LastPublishedVersionsQuery(System.Linq.Expressions.Expression<Func<PublishedVersion, bool>> publishedVersionsPredicate)
        {
            return Context.PublishedVersions.Where(publishedVersionsPredicate)
                    .GroupBy(q => q.PublishedProcedureId)
                    .Select(q => q.FirstOrDefault(r => r.VersionNumber == q.Max(t => t.VersionNumber)))
                    .Include(r => r.CreatedBy)
                    .Include(r => r.Version)
                    .Include(r => r.MethodTemplateVersion.SupportedInstrumentTypes);
        }

        /// <summary>
        /// Returned as an expression tree rather than a delegate, so LINQ to Entities can translate
        /// it into SQL inside LastPublishedVersionsQuery.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<PublishedVersion, bool>> PublishedVersionsProcedureIdPredicate(Guid publishedProcedureId)
        {
            return x => x.PublishedProcedure.PublishedProcedureId == publishedProcedureId;
        }

        /// <summary>
        /// Matches through the procedure's Folder navigation, so it selects the versions of every
        /// procedure in the folder, not just one procedure.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<PublishedVersion, bool>> PublishedProcedureFolderIdPredicate(Guid selectedFolderId)
        {
            return x => x.PublishedProcedure.Folder.FolderId == selectedFolderId;
        }

        public PagedList<PublishedProcedureBrowseDataDal> GetPagedActivePublishedProceduresByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetPagedActivePublishedProcedureByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            });
        }

        /// <summary>
        /// Per procedure, the cutoff is the highest cancelled version number, or 0 if none is
        /// cancelled. Candidates lie above the cutoff, have an effective date before now, and
        /// either have no signature record or have one with a non-rejected Approve signature. The
        /// highest candidate wins. Example: versions 1 to 5, version 3 cancelled, version 5
        /// effective tomorrow: cutoff 3, so version 4 is chosen if its signatures qualify;
        /// otherwise the procedure is left out.
        /// </summary>
        private PagedList<PublishedProcedureBrowseDataDal> GetPagedActivePublishedProcedureByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // query the resulting set of active procedure versions
            var queryActivePublishedVersions = Context.PublishedVersions.Where(x => x.PublishedProcedure.Folder.FolderId == selectedFolderId)
                                               .GroupBy(q => q.PublishedProcedureId)
                                               .SelectMany(q =>
                                               q.Where(
                                               r =>
                                               r.VersionNumber > (q.Any(x => x.Status == PublishedStatus.Cancelled)
                                                                  ? q.Where(x => x.Status == PublishedStatus.Cancelled).Max(x => x.VersionNumber)
                                                                  : 0)
                                               && r.EffectiveDate < DateTimeOffset.Now
                                               && (!Context.Signatures.Any(e => e.ArtifactId == r.PublishedProcedureId && e.ArtifactVersionNumber == r.VersionNumber)
                                                   || Context.Signatures.Any(e => e.ArtifactId == r.PublishedProcedureId && e.ArtifactVersionNumber == r.VersionNumber
                                                                                  && e.AppliedSignatures.Any(s => s.SignatureType == SignatureType.Approve && s.SignatureDecision != SignatureDecisionDal.Rejected))))
                                               .OrderByDescending(x => x.VersionNumber)
                                               .Take(1)
                                               .Select(r => r));

            // The includes apply only to this materialized copy. The plain query above feeds the
            // filter and sort subqueries.
            var queryActivePublishedVersionsWithDetails = queryActivePublishedVersions
                                               .Include(r => r.CreatedBy)
                                               .Include(r => r.Version)
                                               .Include(r => r.MethodTemplateVersion.SupportedInstrumentTypes);

            // filter out procedures that are not associated with the selected folder before paging
            var publishedProceduresQuery = Context.PublishedProcedures.Where(r => r.Folder.FolderId == selectedFolderId
                                                                             && queryActivePublishedVersions.Any(x => x.PublishedProcedureId == r.PublishedProcedureId))
                                                                             .Include(r => r.Folder);
           
            // apply ordering
            var orderedQuery = SortPublishedProcedures(sortColumn, ascendingOrder, queryActivePublishedVersions, publishedProceduresQuery);

            // Skip needs an ordered query, and SortPublishedProcedures orders in every branch,
            // including its default.
            var pageOrderedPublishedProceduresQuery = orderedQuery.Skip(skip).Take(take);

            // get the complete list - now at this point we need only the take quantity but at the dal level this is all we can do
            var publishedProcedures = pageOrderedPublishedProceduresQuery.ToList();

            // Limits the detailed versions to procedures on the current page, in the same way as
            // the entity pager.
            var activePublishedVersions = queryActivePublishedVersionsWithDetails
                .Where(x => pageOrderedPublishedProceduresQuery.Any(z => z.PublishedProcedureId == x.PublishedProcedureId))
                .AsNoTracking()
                .ToList();

            // The active query keeps at most one version per procedure, so FirstOrDefault finds
            // the chosen one or nothing.
            foreach (var publishedProcedure in publishedProcedures)
            {
                var lastPublishedVersion = activePublishedVersions.FirstOrDefault(x => x.PublishedProcedureId == publishedProcedure.PublishedProcedureId);
                if (lastPublishedVersion != null)
                {
                    publishedProcedure.PublishedVersions.Add(lastPublishedVersion);
                }
            }

            // create the value we'll return
            var returnValue = new PagedList<PublishedProcedureBrowseDataDal>(orderedQuery.Count());
            // The total passed to PagedList above comes from a separate COUNT over the whole
            // filtered and ordered query, not from the page size. Statuses are set after the
            // versions are attached and before conversion to browse data.
            var versionStatusService = new PublishedProcedureVersionStatusService(_contextManager.Context);
            foreach (var publishedProcedure in publishedProcedures)
            {
                versionStatusService.SetPublishedVersionStatus(publishedProcedure.PublishedVersions);
            }
            // add procedures only
            returnValue.Items.AddRange(publishedProcedures.Select(BrowseDataFactory.CreatePublishedProcedureBrowseDataDal));

            return returnValue;
        }

        /// <summary>
        /// The version query supplies the sort keys that live on versions. Both callers pass
        /// queries with at most one row per procedure, so FirstOrDefault picks that procedure's
        /// chosen version.
        /// </summary>
        private static IQueryable<PublishedProcedure> SortPublishedProcedures(PagedListSortColumnDal sortColumn, bool ascendingOrder, IQueryable<PublishedVersion> queryActivePublishedVersions, IQueryable<PublishedProcedure> query)
        {
            IQueryable<PublishedProcedure> orderedQuery;

            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    // Each branch adds AsNoTracking, so the loaded procedures are not tracked by
                    // the context.
                    orderedQuery = ascendingOrder ? query.OrderBy(r => r.Name).AsNoTracking() : query.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
                case PagedListSortColumnDal.EffectiveDate:
                    // Sorts by the chosen version's effective date. For the active pager this is
                    // the active version; for the entity pager it is the highest-numbered version.
                    orderedQuery = ascendingOrder ? query.OrderBy(r => queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).EffectiveDate).AsNoTracking() : query.OrderByDescending(r => queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).EffectiveDate).AsNoTracking();
                    break;
                case PagedListSortColumnDal.Revision:
                    // Revision here means the chosen version's VersionNumber.
                    orderedQuery = ascendingOrder ?
                                   query.OrderBy(r => queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).VersionNumber).AsNoTracking() :
                                   query.OrderByDescending(r => queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).VersionNumber).AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedBy:
                    // Sorts by the full name of the user who created the chosen version, reached
                    // through its CreatedBy navigation.
                    orderedQuery = ascendingOrder ?
                                   query.OrderBy(r => queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).CreatedBy.FullName).AsNoTracking() :
                                   query.OrderByDescending(r => queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).CreatedBy.FullName).AsNoTracking();
                    break;
                // Any sort column not handled above falls back to ordering by Name, the same as
                // the Name case.
                default:
                    orderedQuery = ascendingOrder ? query.OrderBy(r => r.Name).AsNoTracking() : query.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
            }

            return orderedQuery;
        }
    }
}
