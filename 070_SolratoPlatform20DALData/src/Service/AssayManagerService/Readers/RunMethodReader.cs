/*
 * Reads method templates through the database context held by a ContextManager. It returns either
 * a filtered query with instrument types and definitions loaded, or one sorted page of browse rows
 * for a folder. The paged path builds a folder filter that depends on service mode, applies the
 * chosen sort, then skips and takes the page. It projects the page into anonymous objects,
 * materializes them and maps them in memory to RunMethodBrowseDataDal. The ids of every matching
 * template, in sort order, are loaded by a second query and handed to the PagedList.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;
using MethodTemplate = Solrato.Platform20.DAL.Entity.Models.MethodTemplate;
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    /// <summary>
    /// Holds no context of its own, only the manager, so each query runs against whatever context
    /// the manager exposes at the time.
    /// </summary>
    public class RunMethodReader
    {
        #region Fields

        private readonly ContextManager _contextManager;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Read on every access rather than cached, so both public methods use the manager's
        /// current context.
        /// </summary>
        private DatabaseContext Context => _contextManager.Context;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Internal, so readers are created inside this assembly and given the shared manager.
        /// </summary>
        internal RunMethodReader(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns the query itself typed as IEnumerable, so nothing runs until the caller
        /// enumerates it, and the context must still be usable then. Each enumeration queries
        /// again, with SupportedInstrumentTypes and Definition loaded eagerly.
        /// </summary>
        public IEnumerable<Entity.Models.MethodTemplate> GetMatchingMethods(
            System.Linq.Expressions.Expression<System.Func<Entity.Models.MethodTemplate, bool>> predicate)
        {
            return Context.MethodTemplates
                .Where(predicate)
                .Include(t => t.SupportedInstrumentTypes)
                .Include(t => t.Definition);
        }

        public PagedList<RunMethodBrowseDataDal> GetPagedMethodTemplateByFolderId(
            System.Guid selectedFolderId,
            int skip,
            int take,
            PagedListSortColumnDal sortColumn,
            bool ascendingOrder,
            bool isServiceMode,
            IEnumerable<InstrumentType> selectedInstrumentTypes)
        {
            // The helper materializes its results with ToList inside this lambda, so every
            // database call of the paged read happens within CatchKnownExceptions.
            return ContextExceptionHandling.CatchKnownExceptions(() => GetPagedMethodTemplateByFolderIdHelperMethod(
                selectedFolderId,
                skip,
                take,
                sortColumn,
                ascendingOrder,
                isServiceMode,
                selectedInstrumentTypes));
        }

        /// <summary>
        /// Builds the filter, sort and page as one IQueryable, then runs two queries: one for the
        /// page rows and one for all matching ids in the same order.
        /// </summary>
        private PagedList<RunMethodBrowseDataDal> GetPagedMethodTemplateByFolderIdHelperMethod(
            System.Guid selectedFolderId,
            int skip,
            int take,
            PagedListSortColumnDal sortColumn,
            bool ascendingOrder,
            bool isServiceMode,
            IEnumerable<InstrumentType> selectedInstrumentTypes)
        {
            // These two families are compared separately in the non-service filter below, so a
            // selection in one family never admits a template through the other.
            var solrato1NeedleInstrumentTypes = InstrumentTypeFamilies.SolratoSeries1InstrumentTypes;
            var solrato8NeedleInstrumentTypes = InstrumentTypeFamilies.SolratoSeries8InstrumentTypes;

            IQueryable<Entity.Models.MethodTemplate> methodTemplateQuery;

            if (isServiceMode)
            {
                // Service mode shows every template in the folder, including service-mode ones, and
                // ignores the selected instruments. It also loads supported types, which are
                // needed later for the compatibility value.
                methodTemplateQuery = Context.MethodTemplates
                    .Where(m => m.Folder.FolderId == selectedFolderId)
                    .Include(m => m.SolratoUserCreatedBy)
                    .Include(m => m.SolratoUserModifiedBy)
                    .Include(v => v.Version)
                    .Include(m => m.SupportedInstrumentTypes);
            }
            else
            {
                // Outside service mode a template is shown only if it needs no service mode to view and,
                // within the 1-needle or 8-needle family, the highest selected instrument type is
                // at least the lowest type the template supports. For example, with selected types
                // A < B < C in one family, choosing B shows templates whose lowest supported type
                // is A or B, but not C. This relies on the enum order within each family.
                methodTemplateQuery = Context.MethodTemplates
                    .Where(m => m.Folder.FolderId == selectedFolderId
                        && !m.IsServiceModeRequiredToView
                        && (selectedInstrumentTypes.Where(x => solrato1NeedleInstrumentTypes.Contains(x)).Max()
                            >= m.SupportedInstrumentTypes.Where(y => solrato1NeedleInstrumentTypes.Contains(y.InstrumentType)).Select(x => x.InstrumentType).Min()
                        || selectedInstrumentTypes.Where(x => solrato8NeedleInstrumentTypes.Contains(x)).Max()
                            >= m.SupportedInstrumentTypes.Where(y => solrato8NeedleInstrumentTypes.Contains(y.InstrumentType)).Select(x => x.InstrumentType).Min()))
                    .Include(m => m.SolratoUserCreatedBy)
                    .Include(m => m.SolratoUserModifiedBy)
                    .Include(v => v.Version);
            }

            // Every branch ends in AsNoTracking, so the returned entities are not tracked by the
            // context. Unknown sort columns fall back to ModifiedDate in the requested direction.
            // CreatedInVersion compares Version1 first and uses Version2, Version3 and Version4
            // only to break ties, all in the same direction. Compatibility orders by the lowest
            // supported instrument type, the same value later shown as
            // CompatibilityInstrumentType. Type and Compatibility pass the enum selector through
            // EnumNameSort instead of ordering on it directly.
            IQueryable<Entity.Models.MethodTemplate> sortedMethodTemplateQuery =
                sortColumn switch
                {
                    PagedListSortColumnDal.Name => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.Name).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.Name).AsNoTracking(),

                    PagedListSortColumnDal.ModifiedDate => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.ModifiedDate).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.ModifiedDate).AsNoTracking(),

                    PagedListSortColumnDal.Description => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.Description).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.Description).AsNoTracking(),

                    PagedListSortColumnDal.ModifiedBy => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.SolratoUserModifiedBy.FullName).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.SolratoUserModifiedBy.FullName).AsNoTracking(),

                    PagedListSortColumnDal.Type => ascendingOrder
                        ? methodTemplateQuery.OrderBy(Predicate.QueryableExtensions.EnumNameSort<Entity.Models.MethodTemplate, MethodTemplateType>(
                            r => r.MethodTemplateType)).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(Predicate.QueryableExtensions.EnumNameSort<Entity.Models.MethodTemplate, MethodTemplateType>(
                            r => r.MethodTemplateType)).AsNoTracking(),

                    PagedListSortColumnDal.CreatedDate => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.CreatedDate).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.CreatedDate).AsNoTracking(),

                    PagedListSortColumnDal.CreatedBy => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.SolratoUserCreatedBy.FullName).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.SolratoUserCreatedBy.FullName).AsNoTracking(),

                    PagedListSortColumnDal.CreatedInSoftwareName => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.Version.ProductName).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.Version.ProductName).AsNoTracking(),

                    PagedListSortColumnDal.CreatedInVersion => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.Version.Version1).ThenBy(r => r.Version.Version2)
                            .ThenBy(r => r.Version.Version3).ThenBy(r => r.Version.Version4).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.Version.Version1).ThenByDescending(r => r.Version.Version2)
                            .ThenByDescending(r => r.Version.Version3).ThenByDescending(r => r.Version.Version4).AsNoTracking(),

                    PagedListSortColumnDal.Compatibility => ascendingOrder
                        ? methodTemplateQuery.OrderBy(Predicate.QueryableExtensions.EnumNameSort<Entity.Models.MethodTemplate, InstrumentType>(r =>
                            r.SupportedInstrumentTypes.Select(x => x.InstrumentType).Min())).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(Predicate.QueryableExtensions.EnumNameSort<Entity.Models.MethodTemplate, InstrumentType>(r =>
                            r.SupportedInstrumentTypes.Select(x => x.InstrumentType).Min())).AsNoTracking(),

                    _ => ascendingOrder
                        ? methodTemplateQuery.OrderBy(r => r.ModifiedDate).AsNoTracking()
                        : methodTemplateQuery.OrderByDescending(r => r.ModifiedDate).AsNoTracking()
                };

            // Paging is applied after sorting, so the page is a stable slice of the sorted list.
            // For example, skip 20 and take 10 return rows 21 to 30 of that order.
            var pagedMethodTemplateQuery = sortedMethodTemplateQuery.Skip(skip).Take(take);

            // The anonymous projection limits the database query to these columns and navigations,
            // and ToList runs it. The later mapping runs in memory, where Version?.ProductName
            // gives null for a template with no version. SupportedInstrumentTypes is part of the
            // projection, so it is loaded in both modes, although only the service branch includes
            // it. The mapping is lazy, so it runs when AddRange enumerates it.
            var methodTemplateBrowseDataQuery = pagedMethodTemplateQuery
                .Select(r => new
                {
                    r.Name,
                    r.Description,
                    r.MethodTemplateId,
                    r.Folder,
                    r.CreatedDate,
                    r.ModifiedDate,
                    r.State,
                    r.MethodTemplateType,
                    r.SolratoUserModifiedBy,
                    r.SolratoUserCreatedBy,
                    r.Version,
                    r.SupportedInstrumentTypes
                })
                .ToList()
                .Select(r => new RunMethodBrowseDataDal
                {
                    RunMethodId = r.MethodTemplateId,
                    FolderId = r.Folder.FolderId,
                    Name = r.Name,
                    Description = r.Description,
                    CreatedDate = r.CreatedDate,
                    ModifiedDate = r.ModifiedDate,
                    ModifiedByUser = r.SolratoUserModifiedBy,
                    CreatedByUser = r.SolratoUserCreatedBy,
                    SoftwareName = r.Version?.ProductName,
                    SoftwareVersion = r.Version?.SoftwareVersion,
                    State = r.State,
                    MethodTemplateType = r.MethodTemplateType,
                    CompatibilityInstrumentType = r.SupportedInstrumentTypes
                        .Select(x => x.InstrumentType)
                        .Min()
                });

            // This is a second database query over the same filter and sort but without Skip and
            // Take. It returns the ids of every matching template, not just those on the current
            // page.
            var browseResult = new PagedList<RunMethodBrowseDataDal>(sortedMethodTemplateQuery.Select(m => m.MethodTemplateId).ToList());
            // Only the current page's rows are added as items, while the PagedList already holds
            // the full ordered id list from the query above.
            browseResult.Items.AddRange(methodTemplateBrowseDataQuery);

            return browseResult;
        }

        #endregion Public Methods
    }
}
