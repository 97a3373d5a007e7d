/*
 * Reads evaluations for browse views: the ids that match a predicate, one or several evaluations
 * by id, and a page of a folder's evaluations sorted by a chosen column. Queries run against
 * whatever DatabaseContext the ContextManager holds when they execute. Filtering, sorting and
 * paging happen in the database, and the loaded rows are then copied in memory into
 * EvaluationBrowseDataDal objects. Every public read except GetMatchingEvaluationIds passes its
 * work through ContextExceptionHandling.CatchKnownExceptions, directly or through GetEvaluations.
 * A paged result holds every matching id in sort order but only the requested page of items.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Linq;
	using System.Linq.Expressions;

	using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
	using Solrato.Platform20.DAL.Entity.Models;

	public partial class EvaluationReader
	{
		private readonly ContextManager _contextManager;

		/// <summary>
		/// The context is read from the manager on each access rather than stored, so each query
		/// uses the context current at call time.
		/// </summary>
		private DatabaseContext Context => _contextManager.Context;

		internal EvaluationReader(ContextManager contextManager)
		{
			_contextManager = contextManager;
		}

		/// <summary>
		/// The result is an unexecuted query typed as IEnumerable, so the database is hit only when
		/// the caller enumerates it, outside any exception wrapping.
		/// </summary>
		public IEnumerable<Guid> GetMatchingEvaluationIds(Expression<Func<Evaluation, bool>> predicate)
		{
			return Context.Evaluations.Where(predicate).Select(r => r.EvaluationId);
		}

		public EvaluationBrowseDataDal GetEvaluation(Guid evaluationId, bool isIgnoreDraftVersion)
		{
			// The single id is wrapped in a list so that the batch read and its includes and
			// projection are reused.
			var items = GetEvaluations(new List<Guid> { evaluationId }, isIgnoreDraftVersion).ToList();
			// No match gives null and one match returns it; Single throws if more than one row
			// comes back.
			return !items.Any() ? null : items.Single();
		}

		public IEnumerable<EvaluationBrowseDataDal> GetEvaluations(IEnumerable<Guid> evaluationIds, bool isIgnoreDraftVersion)
		{
			return ContextExceptionHandling.CatchKnownExceptions(
				() =>
					{
						// An empty id collection gives an empty result. The includes name the
						// users, folder, runs and version of the current data and of every stored
						// data version.
						var items =
							Context.Evaluations.Where(w => evaluationIds.Contains(w.EvaluationId))
								.Include(i => i.EvaluationData.SolratoUserCreatedBy)
								.Include(i => i.EvaluationData.SolratoUserModifiedBy)
								.Include(i => i.Folder)
								.Include(i => i.Runs)
								.Include(v => v.EvaluationData.Version)
								.Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserCreatedBy))
								.Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserModifiedBy))
								.Include(e => e.EvaluationDataVersions.Select(r => r.Version));

						// The query runs at ToList, because SoftwareVersion is not a column and is
						// read from the loaded Version in memory, as in BrowseEvaluations.
						var data = items.Select(GetEvaluationSelectExpression(isIgnoreDraftVersion)).ToList().Select(
							x =>
								new EvaluationBrowseDataDal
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
										IsDraftVersion = x.IsDraftVersion,
										IsReadOnlyVersion = x.IsReadOnlyVersion,
										IsGxPEvaluation = x.IsGxpMode,
										FolderId = x.Folder.FolderId,
										PublishedProcedureId = x.PublishedProcedureId,
										PublishedProcedureVersion = x.PublishedProcedureVersion
									});

						// The database query has already run at ToList; the copy into
						// EvaluationBrowseDataDal is lazy and runs when the caller enumerates.
						return data;
					});
		}

		/// <summary>
		/// The skip and take values are passed unchanged into the query's Skip and Take.
		/// </summary>
		public PagedList<EvaluationBrowseDataDal> GetPagedEvaluationsByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsModeDal gxPItemsMode)
		{
			return ContextExceptionHandling.CatchKnownExceptions(
				() =>
					{
						return GetPagedEvaluationsByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, gxPItemsMode);
					});
		}

		/// <summary>
		/// Ordering must be applied before Skip and Take, because Entity Framework refuses to page
		/// an unordered query.
		/// </summary>
		private PagedList<EvaluationBrowseDataDal> GetPagedEvaluationsByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsModeDal gxPItemsMode)
		{
			var evaluations =
				EvaluationsInFolderQuery(selectedFolderId, isServiceMode, gxPItemsMode).Include(e => e.EvaluationData.SolratoUserCreatedBy)
					.Include(e => e.EvaluationData.SolratoUserModifiedBy)
					.Include(e => e.Folder)
					.Include(e => e.Runs)
					.Include(v => v.EvaluationData.Version)
					.Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserCreatedBy))
					.Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserModifiedBy))
					.Include(e => e.EvaluationDataVersions.Select(r => r.Version));

			IQueryable<Evaluation> sortedEvaluations;

			// Each branch gives the same query sorted by one key, and AsNoTracking keeps the
			// loaded rows out of the context's change tracker.
			switch (sortColumn)
			{
				case PagedListSortColumnDal.Name:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(r => r.Name).AsNoTracking() : evaluations.OrderByDescending(r => r.Name).AsNoTracking();
					break;
				case PagedListSortColumnDal.Description:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestDescriptionExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestDescriptionExpression()).AsNoTracking();
					break;
				case PagedListSortColumnDal.ModifiedDate:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestModifiedDateExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestModifiedDateExpression()).AsNoTracking();
					break;
				case PagedListSortColumnDal.ModifiedBy:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestModifiedByExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestModifiedByExpression()).AsNoTracking();
					break;
				case PagedListSortColumnDal.CreatedDate:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestCreatedDateExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestCreatedDateExpression()).AsNoTracking();
					break;
				case PagedListSortColumnDal.CreatedBy:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestCreatedByExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestCreatedByExpression()).AsNoTracking();
					break;
				case PagedListSortColumnDal.CreatedInSoftwareName:
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestSoftwareNameExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestSoftwareNameExpression()).AsNoTracking();
					break;
				case PagedListSortColumnDal.CreatedInVersion:
					// Versions are compared part by part: rows are ordered by the first part, and
					// ties go to the second, third and fourth parts in turn, all in the same
					// direction.
					sortedEvaluations =
						ascendingOrder
							? evaluations.OrderBy(GetLatestSoftwareVersion1Expression())
								.ThenBy(GetLatestSoftwareVersion2Expression())
								.ThenBy(GetLatestSoftwareVersion3Expression())
								.ThenBy(GetLatestSoftwareVersion4Expression())
								.AsNoTracking()
							: evaluations.OrderByDescending(GetLatestSoftwareVersion1Expression())
								.ThenByDescending(GetLatestSoftwareVersion2Expression())
								.ThenByDescending(GetLatestSoftwareVersion3Expression())
								.ThenByDescending(GetLatestSoftwareVersion4Expression())
								.AsNoTracking();
					break;
				case PagedListSortColumnDal.Type:
					// The direction is inverted here, so ascending puts GxP evaluations (true)
					// before the others.
					sortedEvaluations = ascendingOrder ? evaluations.OrderByDescending(e => e.IsGxpMode).AsNoTracking() : evaluations.OrderBy(e => e.IsGxpMode).AsNoTracking();
					break;
				default:
					// An unlisted sort column falls back to the latest modified date, the same as
					// the ModifiedDate case.
					sortedEvaluations = ascendingOrder ? evaluations.OrderBy(GetLatestModifiedDateExpression()).AsNoTracking() : evaluations.OrderByDescending(GetLatestModifiedDateExpression()).AsNoTracking();
					break;
			}

			// Only the requested window is loaded; for example, skip 20 and take 10 loads sorted
			// rows 21 to 30. The false argument is passed to the select expression for every paged
			// row.
			var evaluationsList = sortedEvaluations.Skip(skip).Take(take).Select(GetEvaluationSelectExpression(false)).ToList().Select(
				x =>
					new EvaluationBrowseDataDal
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
							IsDraftVersion = x.IsDraftVersion,
							IsReadOnlyVersion = x.IsReadOnlyVersion,
							IsGxPEvaluation = x.IsGxpMode,
							FolderId = x.Folder.FolderId,
							PublishedProcedureId = x.PublishedProcedureId,
							PublishedProcedureVersion = x.PublishedProcedureVersion
						});


			// A second query reads the id of every matching evaluation in the same order, without
			// Skip or Take.
			var ids = sortedEvaluations.Select(e => e.EvaluationId).ToList();

			// The list is built from all ids, and then the current page's items are added;
			// AddRange enumerates evaluationsList and runs its in-memory copy.
			var pagedList = new PagedList<EvaluationBrowseDataDal>(ids);
			pagedList.Items.AddRange(evaluationsList);

			return pagedList;
		}

		/// <summary>
		/// The selected evaluation id, skip and take are passed unchanged to the versions helper
		/// inside the same exception wrapping.
		/// </summary>
		public PagedList<EvaluationBrowseDataDal> GetPagedEvaluationVersions(Guid selectedEvaluationId, int skip, int take)
		{
			return ContextExceptionHandling.CatchKnownExceptions(
				() =>
					{
						return GetPagedEvaluationVersionsHelperMethod(selectedEvaluationId, skip, take);
					});
		}
	}
}
