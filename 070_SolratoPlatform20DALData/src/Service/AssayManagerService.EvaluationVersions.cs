/*
 * Lists the saved data versions of one evaluation a page at a time, highest version number first,
 * and supplies two expressions that read the Version3 or Version4 value of an evaluation's
 * software version. The public method runs the helper inside the shared known-exception handling.
 * The helper reads the evaluation's name and GxP flag, then queries its data versions with
 * creator, modifier and software version loaded. It pages them and maps each row into a browse
 * record, returned with a total count of all versions.
 */
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Uses the software version of the evaluation's current data when that data is present,
        /// otherwise that of its data version with the highest VersionNumber; it is returned as an
        /// expression tree so a LINQ provider can translate it.
        /// </summary>
        private static Expression<Func<Evaluation, int>> GetLatestSoftwareVersion3Expression()
        {
            Expression<Func<Evaluation, int>> expr = e => (e.EvaluationData != null ? e.EvaluationData.Version : e
              .EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault()
              .Version).Version3;

            return expr;
        }

        /// <summary>
        /// Picks the data the same way as the Version3 expression but yields the Version4 field.
        /// </summary>
        private static Expression<Func<Evaluation, int>> GetLatestSoftwareVersion4Expression()
        {
            Expression<Func<Evaluation, int>> expr = e => (e.EvaluationData != null ? e.EvaluationData.Version : e
              .EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault()
              .Version).Version4;

            return expr;
        }

        public PagedList<EvaluationBrowseDataDal> GetPagedEvaluationVersions(Guid selectedEvaluationId, int skip, int take)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetPagedEvaluationVersionsHelperMethod(selectedEvaluationId, skip, take);
            });
        }

        private PagedList<EvaluationBrowseDataDal> GetPagedEvaluationVersionsHelperMethod(Guid selectedEvaluationId, int skip, int take)
        {
            // Single throws when no evaluation, or more than one, has this id; the name and GxP
            // flag read here are copied into every row.
            var selectedEvaluation = _context.Evaluations.Single(e => e.EvaluationId == selectedEvaluationId);
            var evaluationName = selectedEvaluation.Name;
            var isGxPEvaluation = selectedEvaluation.IsGxpMode;

            var evaluationDataVersion = _context.EvaluationDataVersion
                .Where(e => e.EvaluationId == selectedEvaluationId)
                .Include(r => r.SolratoUserCreatedBy)
                .Include(r => r.SolratoUserModifiedBy)
                .Include(r => r.Version)
                .OrderByDescending(r => r.VersionNumber);
            // Paging follows the descending order, so skip 0 and take 10 return the ten highest
            // version numbers.
            var paged = evaluationDataVersion.Skip(skip).Take(take);

            // The anonymous projection runs in the database; after ToList the mapping to browse
            // records runs in memory, where the loaded Version entity supplies product name and
            // software version.
            var versions = paged
                .Select(e => new
                               {
                                   e.EvaluationId,
                                   Name = evaluationName,
                                   IsGxPEvaluation = isGxPEvaluation,
                                   e.Description,
                                   e.VersionComment,
                                   ModifiedDate = e.ModifiedDate,
                                   CreatedDate = e.CreatedDate,
                                   ModifiedByUser = e.SolratoUserModifiedBy,
                                   CreatedByUser = e.SolratoUserCreatedBy,
                                   Version = e.Version,
                                   e.VersionNumber,
                                   IsReadOnlyVersion = true
                               })
                .ToList()
                .Select(x => new EvaluationBrowseDataDal
                {
                    Name = x.Name,
                    EvaluationId = x.EvaluationId,
                    Description = x.Description,
                    Comment = x.VersionComment,
                    ModifiedDate = x.ModifiedDate,
                    CreatedDate = x.CreatedDate,
                    CreatedByUser = x.CreatedByUser,
                    ModifiedByUser = x.ModifiedByUser,
                    SoftwareName = x.Version.ProductName,
                    SoftwareVersion = x.Version.SoftwareVersion,
                    VersionNumber = x.VersionNumber,
                    IsReadOnlyVersion = x.IsReadOnlyVersion,
                    IsGxPEvaluation = x.IsGxPEvaluation
                });

            // Counting the unpaged query covers every version of the evaluation, not just this
            // page, and costs a second query.
            var pagedList = new PagedList<EvaluationBrowseDataDal>
                            {
                                TotalCount = evaluationDataVersion.Count()
                            };

            // The in-memory mapping is deferred and runs here as AddRange enumerates it.
            pagedList.Entities.AddRange(versions);

            return pagedList;
        }
    }
}
