/*
 * Builds one page of an evaluation's version history for browsing. The evaluation's name and GxP
 * flag are read once and copied into every row. Published versions are ordered newest first, paged
 * with skip and take, and projected into browse rows. Draft rows are then loaded, numbered one
 * past the published count, and appended after the page. The result carries the published count
 * plus the draft count as its total.
 */
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public partial class EvaluationReader
    {
        private PagedList<EvaluationBrowseDataDal> GetPagedEvaluationVersionsHelperMethod(Guid selectedEvaluationId, int skip, int take)
        {
            // Single throws if no evaluation, or more than one, has this id, so a missing id fails
            // here before any version query runs.
            Evaluation evaluationEntity = Context.Evaluations
                                        .Single(e => e.EvaluationId == selectedEvaluationId);
            var evaluationName = evaluationEntity.Name;
            var isGxPEvaluation = evaluationEntity.IsGxpMode;

            var publishedEvaluationData = Context.EvaluationDataVersion
                                                   .Include(r => r.SolratoUserCreatedBy)
                                                   .Include(r => r.SolratoUserModifiedBy)
                                                   .Include(r => r.Version)
                                                   .Where(e => e.EvaluationId == selectedEvaluationId)
                                                   .OrderByDescending(r => r.VersionNumber);

            // Paging comes after ordering by version number. For example, with 12 published
            // versions, skip 10 and take 5 yields versions 2 and 1.
            var publishedEvaluationVersionsPage = publishedEvaluationData.Skip(skip)
                                                                         .Take(take);
            
            // The anonymous projection runs in the database. After ToList, the second Select maps
            // rows to the DAL type in memory and stays lazy until AddRange enumerates it.
            // Published rows take VersionComment as Comment and are marked read-only.
            var publishedEvaluationVersions = publishedEvaluationVersionsPage.Select(e => new
            {
                e.EvaluationId,
                Name = evaluationName,
                IsGxPEvaluation = isGxPEvaluation,
                e.Description,
                Comment = e.VersionComment,
                e.ModifiedDate,
                e.CreatedDate,
                e.SolratoUserModifiedBy,
                e.SolratoUserCreatedBy,
                e.Version,
                e.VersionNumber,
                IsReadOnlyVersion = true
            })
            .ToList()
            .Select(x => new EvaluationBrowseDataDal()
            {
                Name = x.Name,
                EvaluationId = x.EvaluationId,
                Description = x.Description,
                Comment = x.Comment,
                ModifiedDate = x.ModifiedDate,
                CreatedDate = x.CreatedDate,
                CreatedByUser = x.SolratoUserCreatedBy,
                ModifiedByUser = x.SolratoUserModifiedBy,
                SoftwareName = x.Version.ProductName,
                SoftwareVersion = x.Version.SoftwareVersion,
                VersionNumber = x.VersionNumber,
                IsReadOnlyVersion = x.IsReadOnlyVersion,
                IsGxPEvaluation = x.IsGxPEvaluation
            });

            // The draft query is neither ordered nor paged, so all matching draft rows are
            // returned.
            IQueryable<EvaluationData> draftEvaluationVersion = Context.EvaluationData
                                                                        .Include(r => r.SolratoUserCreatedBy)
                                                                        .Include(r => r.SolratoUserModifiedBy)
                                                                        .Include(r => r.Version)
                                                                        .Where(e => e.EvaluationId == selectedEvaluationId);

            
            // This count covers all published versions, not just the page, and runs as a separate
            // database query.
            var totalPublishedEvaluationVersion = publishedEvaluationData.Count();

            // For example, with 3 published versions the draft is numbered 4; with none, it is
            // numbered 1.
            var draftVersionNumber = totalPublishedEvaluationVersion + 1;

            // Draft rows get no Comment and are not read-only. ToList is needed here because their
            // Count feeds the total.
            var draftEvaluation = draftEvaluationVersion.Select(e => new
            {
                e.EvaluationId,
                Name = evaluationName,
                IsGxPEvaluation = isGxPEvaluation,
                e.Description,
                e.ModifiedDate,
                e.CreatedDate,
                e.SolratoUserModifiedBy,
                e.SolratoUserCreatedBy,
                e.Version,
                IsReadOnlyVersion = false,
                IsDraftVersion = true
            })
            .ToList()
            .Select(x => new EvaluationBrowseDataDal()
            {
                Name = x.Name,
                EvaluationId = x.EvaluationId,
                Description = x.Description,
                ModifiedDate = x.ModifiedDate,
                CreatedDate = x.CreatedDate,
                CreatedByUser = x.SolratoUserCreatedBy,
                ModifiedByUser = x.SolratoUserModifiedBy,
                SoftwareName = x.Version.ProductName,
                SoftwareVersion = x.Version.SoftwareVersion,
                VersionNumber = draftVersionNumber,
                IsReadOnlyVersion = x.IsReadOnlyVersion,
                IsGxPEvaluation = x.IsGxPEvaluation
            }).ToList();
            

            var evaluationVersionModelPage = new PagedList<EvaluationBrowseDataDal>((totalPublishedEvaluationVersion + draftEvaluation.Count));
            evaluationVersionModelPage.Items.AddRange(publishedEvaluationVersions);
            // Draft rows are added after the published rows whatever skip and take are, so they
            // appear at the end of each page.
            evaluationVersionModelPage.Items.AddRange(draftEvaluation);

            return evaluationVersionModelPage;
        }
    }
}
