/*
 * Reads evaluation templates through the database context held by a ContextManager. It offers two
 * paths: a caller-filtered query with the creating and modifying users, folder and version eagerly
 * loaded, or one sorted page of a folder's templates shaped into browse rows. The paged path wraps
 * a private helper in ContextExceptionHandling.CatchKnownExceptions. The helper builds one
 * folder-filtered query and picks an ordering from the sort column. It then runs two queries, one
 * for the page's rows and one for the ids of every matching template; the ids seed the PagedList
 * before the page's rows are added to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Models;
using System.Data.Entity;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public class EvaluationMethodReader
    {
        private readonly ContextManager _contextManager;

        /// <summary>
        /// Looked up through the manager on each access rather than stored in the reader.
        /// </summary>
        private DatabaseContext Context => _contextManager.Context;

        internal EvaluationMethodReader(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Returns a deferred query typed as IEnumerable, so nothing runs until the caller
        /// enumerates it, and the context must still be usable then. Because the predicate is an
        /// Expression, Entity Framework can translate it into SQL. Unlike the paged method, this
        /// one has no exception wrapping and no AsNoTracking, so loaded entities are tracked by the
        /// context.
        /// </summary>
        public IEnumerable<EvaluationTemplate> GetMatchingEvaluationTemplates(Expression<Func<EvaluationTemplate, bool>> predicate)
        {
            return Context.EvaluationTemplates
                .Where(predicate)
                .Include(r => r.CreatedBySolratoUser)
                .Include(r => r.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(r => r.Version);
        }

        /// <summary>
        /// skip and take pass straight to the query; for example, skip 40 and take 20 yield the
        /// third page of twenty.
        /// </summary>
        public PagedList<EvaluationMethodBrowseDataDal> GetPagedEvaluationTemplateByFolderId(Guid selectedFolderId,
            int skip, int take, PagedListSortColumnDal sortColumn,
            bool ascendingOrder)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetPagedEvaluationTemplateByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            });
        }

        private PagedList<EvaluationMethodBrowseDataDal> GetPagedEvaluationTemplateByFolderIdHelperMethod(Guid selectedFolderId,
            int skip, int take, PagedListSortColumnDal sortColumn,
          bool ascendingOrder)
        {
            // The Include calls load the related users, folder and version with each template,
            // because the sort keys and the later projection read them.
            var evaluationMethodsInQuestion = Context.EvaluationTemplates
                .Where(r => r.Folder.FolderId == selectedFolderId)
                .Include(r => r.CreatedBySolratoUser)
                .Include(r => r.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(r => r.Version);

            IQueryable<EvaluationTemplate> unpagedItems;

            // Every branch orders the query before paging, since Entity Framework 6 only allows
            // Skip on an ordered query. Each branch also adds AsNoTracking so the read-only rows
            // are not tracked.
            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.Name).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
                case PagedListSortColumnDal.ModifiedDate:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.ModifiedDate).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.ModifiedDate).AsNoTracking();
                    break;
                case PagedListSortColumnDal.Description:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.Description).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.Description).AsNoTracking();
                    break;
                case PagedListSortColumnDal.ModifiedBy:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.ModifiedBySolratoUser.FullName).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.ModifiedBySolratoUser.FullName).AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedDate:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.CreatedDate).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.CreatedDate).AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedBy:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.CreatedBySolratoUser.FullName).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.CreatedBySolratoUser.FullName).AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedInSoftwareName:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.Version.ProductName).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.Version.ProductName).AsNoTracking();
                    break;
                // Compares the four version parts in turn: Version1 decides first, and each later
                // part only breaks ties left by the ones before it. The descending branch reverses
                // every level.
                case PagedListSortColumnDal.CreatedInVersion:
                    unpagedItems = ascendingOrder
                        ? evaluationMethodsInQuestion.OrderBy(r => r.Version.Version1).ThenBy(r => r.Version.Version2).ThenBy(r => r.Version.Version3).ThenBy(r => r.Version.Version4).AsNoTracking()
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.Version.Version1).ThenByDescending(r => r.Version.Version2).ThenByDescending(r => r.Version.Version3).ThenByDescending(r => r.Version.Version4).AsNoTracking();
                    break;
                // An unrecognised sort column falls back to the same name ordering as the Name
                // case.
                default:
                    unpagedItems = ascendingOrder 
                        ? evaluationMethodsInQuestion.OrderBy(r => r.Name).AsNoTracking() 
                        : evaluationMethodsInQuestion.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
            }

            var pagedData = unpagedItems
                .Skip(skip)
                .Take(take);

            // The first Select and the ToList run as a database query that returns only the listed
            // members. The second Select maps each row in memory, so reads such as Folder.FolderId
            // and Version.SoftwareVersion are ordinary C# rather than SQL. It stays lazy until
            // AddRange enumerates it.
            var pagedDataSelect = pagedData
                .Select(r => new
                {
                    r.Name,
                    r.Description,
                    r.EvaluationTemplateId,
                    r.Folder,
                    r.CreatedDate,
                    r.ModifiedDate,
                    r.ModifiedBySolratoUser,
                    r.CreatedBySolratoUser,
                    r.Version
                })
                .ToList()
                .Select(r => new EvaluationMethodBrowseDataDal 
                {
                    Name = r.Name,
                    Description = r.Description,
                    EvaluationMethodId = r.EvaluationTemplateId,
                    FolderId = r.Folder.FolderId,
                    CreatedDate = r.CreatedDate,
                    ModifiedDate = r.ModifiedDate,
                    ModifiedByUser = r.ModifiedBySolratoUser,
                    CreatedByUser = r.CreatedBySolratoUser,
                    SoftwareName = r.Version.ProductName,
                    SoftwareVersion = r.Version.SoftwareVersion
                });

            // This is a second query over the ordered but unpaged set, so it holds the ids of
            // every template in the folder in the chosen order, not just the ids on the current
            // page.
            PagedList<EvaluationMethodBrowseDataDal> result = new PagedList<EvaluationMethodBrowseDataDal>(
                unpagedItems.Select(t => t.EvaluationTemplateId).ToList());
            // Enumerates the in-memory mapping, appending only the current page's rows after the
            // constructor has received the full id list.
            result.Items.AddRange(pagedDataSelect);
            return result;
        }
    }
}
