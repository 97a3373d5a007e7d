/*
 * Builds one page of method templates from a single folder for a browse view, sorted by a chosen
 * column, and reports how many templates match in total. The query is built in stages: a folder
 * filter that drops Service-type templates unless service mode is on, eager loading of creator,
 * modifier and version, an ordering, then Skip/Take. Only the requested page is read from the
 * database and turned into browse records. It works on the context held in _context, which the
 * rest of the partial class also uses.
 */
namespace Solrato.Platform20.DAL.Data.Service
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using Solrato.Platform20.DAL.Data.Service.BrowseData;
    using Solrato.Platform20.DAL.Entity.Models;

    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Returns the rows after the first skip rows of the sorted, filtered set, up to take of
        /// them, plus the full match count. For example, skip 20 and take 10 yield the 21st to 30th
        /// templates in the chosen order.
        /// </summary>
        private PagedList<RunMethodBrowseDataDal> GetPagedMethodTemplateByFolderIdHelperMethod(
            Guid selectedFolderId, 
            int skip, 
            int take, 
            PagedListSortColumnDal sortColumn, 
            bool ascendingOrder, 
            bool isServiceMode)
        {
            IQueryable<MethodTemplate> methodTemplatesQuery;

            // Service mode keeps every template type in the folder. Otherwise templates whose type
            // is Service are filtered out, both from the page and from the total count.
            if (isServiceMode)
            {
                // The creator, modifier and version navigations are loaded together with each
                // template row, because the projection below copies the user objects and reads
                // version fields from them.
                methodTemplatesQuery = this._context.MethodTemplates.Where(m => m.Folder.FolderId == selectedFolderId)
                                           .Include(m => m.SolratoUserCreatedBy)
                                           .Include(m => m.SolratoUserModifiedBy)
                                           .Include(v => v.Version);
            }
            else
            {
                methodTemplatesQuery = this._context.MethodTemplates.Where(m => m.Folder.FolderId == selectedFolderId && m.MethodTemplateType != MethodTemplateType.Service)
                                           .Include(m => m.SolratoUserCreatedBy)
                                           .Include(m => m.SolratoUserModifiedBy)
                                           .Include(v => v.Version);
            }

            IQueryable<MethodTemplate> pagedMethodTemplates;

            // Every branch ends with AsNoTracking, so the context does not track the loaded
            // templates. Edits made to them are not saved through this context.
            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.Name).AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
                case PagedListSortColumnDal.ModifiedDate:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.ModifiedDate).AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.ModifiedDate)
                                                     .AsNoTracking();
                    break;
                case PagedListSortColumnDal.Description:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.Description).AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.Description)
                                                     .AsNoTracking();
                    break;
                case PagedListSortColumnDal.ModifiedBy:
                    // The sort is by the related user's full name rather than by a key, so
                    // templates are grouped by how the modifier's name reads.
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.SolratoUserModifiedBy.FullName)
                                                     .AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(
                                                     r => r.SolratoUserModifiedBy.FullName).AsNoTracking();
                    break;
                case PagedListSortColumnDal.Type:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.MethodTemplateType)
                                                     .AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.MethodTemplateType)
                                                     .AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedDate:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.CreatedDate).AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.CreatedDate)
                                                     .AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedBy:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.SolratoUserCreatedBy.FullName)
                                                     .AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(
                                                     r => r.SolratoUserCreatedBy.FullName).AsNoTracking();
                    break;
                case PagedListSortColumnDal.CreatedInSoftwareName:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.Version.ProductName)
                                                     .AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.Version.ProductName)
                                                     .AsNoTracking();
                    break;
                // Versions are compared part by part: templates with equal Version1 are ordered by
                // Version2, then Version3, then Version4. The descending branch reverses every
                // part, not just the first.
                case PagedListSortColumnDal.CreatedInVersion:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.Version.Version1)
                                                     .ThenBy(r => r.Version.Version2)
                                                     .ThenBy(r => r.Version.Version3)
                                                     .ThenBy(r => r.Version.Version4)
                                                     .AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.Version.Version1)
                                                     .ThenByDescending(r => r.Version.Version2)
                                                     .ThenByDescending(r => r.Version.Version3)
                                                     .ThenByDescending(r => r.Version.Version4).AsNoTracking();
                    break;
                // Any sort column not listed above falls back to modified date, in the same way as
                // the ModifiedDate case.
                default:
                    pagedMethodTemplates = ascendingOrder
                                               ? methodTemplatesQuery.OrderBy(r => r.ModifiedDate).AsNoTracking()
                                               : methodTemplatesQuery.OrderByDescending(r => r.ModifiedDate)
                                                     .AsNoTracking();
                    break;
            }

            // Paging is applied after ordering, so skip and take count positions in the sorted
            // sequence rather than in storage order.
            IQueryable<MethodTemplate> page = pagedMethodTemplates.Skip(skip).Take(take);

            // ToList runs the paged query against the database. The projection then runs in
            // memory, where the Version null checks are ordinary C#. SoftwareName and
            // SoftwareVersion stay null for templates without a version.
            IEnumerable<RunMethodBrowseDataDal> pagedEntity = page.ToList()
                .Select(
                    r => new RunMethodBrowseDataDal
                        {
                            RunMethodId = r.MethodTemplateId, 
                            FolderId = r.Folder.FolderId, 
                            Name = r.Name, 
                            Description = r.Description, 
                            CreatedDate = r.CreatedDate, 
                            ModifiedDate = r.ModifiedDate, 
                            ModifiedByUser = r.SolratoUserModifiedBy, 
                            CreatedByUser = r.SolratoUserCreatedBy, 
                            SoftwareName = r.Version != null ? r.Version.ProductName : null, 
                            SoftwareVersion = r.Version != null ? r.Version.SoftwareVersion : null, 
                            State = r.State, 
                            MethodTemplateType = r.MethodTemplateType
                        });
            // The count is a separate query on the filtered query, before ordering and paging. It
            // therefore gives every match in the folder, not just the page: for example, 45
            // matches with take 10 give TotalCount 45 with at most 10 entities.
            var pagedList = new PagedList<RunMethodBrowseDataDal> { TotalCount = methodTemplatesQuery.Count() };
            pagedList.Entities.AddRange(pagedEntity);
            return pagedList;                                      
        }
    }
}
