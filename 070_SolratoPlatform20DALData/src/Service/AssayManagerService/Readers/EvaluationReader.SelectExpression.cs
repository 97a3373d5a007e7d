/*
 * Returns an expression tree, not a compiled delegate, so the branch choice, the version count,
 * the Max and each ordered FirstOrDefault are translated into SQL and run in the database for each
 * evaluation. Both branches fill the same EvaluationQueryData members, which lets the projection
 * be applied to any Evaluation query. The flag is captured as a value when the expression is
 * built.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public partial class EvaluationReader
    {
        /// <summary>
        /// Builds the projection of an evaluation onto its latest data, for Entity Framework to
        /// translate into SQL. The draft (EvaluationData) is used when there is one, unless
        /// isIgnoreDraftVersion asks for the newest saved version and such a version exists. The
        /// draft is numbered one past the saved versions and is editable; saved versions are read
        /// only. The published procedure comes from the evaluation's runs.
        /// </summary>
        private static Expression<Func<Evaluation, EvaluationQueryData>> GetEvaluationSelectExpression(bool isIgnoreDraftVersion)
        {
            // The draft branch is taken when a draft row exists and either the flag is false or no
            // saved version exists. Example: a draft plus saved versions 1 to 3 gives version 4
            // (draft) with the flag false, but version 3 (saved) with it true. The saved branch
            // repeats its ordered subquery for every column, and the published procedure fields
            // come from whichever run the database returns first, as no order is given.
            return e => (!e.EvaluationData.Equals(null) && (!isIgnoreDraftVersion || !e.EvaluationDataVersions.Any()))
                ? new EvaluationQueryData
                {
                    EvaluationId = e.EvaluationId,
                    Name = e.Name,
                    IsGxpMode = e.IsGxpMode,
                    Folder = e.Folder,
                    Description = e.EvaluationData.Description,
                    Comment = e.EvaluationData.VersionDraftComment,
                    ModifiedDate = e.EvaluationData.ModifiedDate,
                    CreatedDate = e.EvaluationData.CreatedDate,
                    ModifiedByUser = e.EvaluationData.SolratoUserModifiedBy,
                    CreatedByUser = e.EvaluationData.SolratoUserCreatedBy,
                    Version = e.EvaluationData.Version,
                    VersionNumber = e.EvaluationDataVersions.Count() + 1,
                    IsDraftVersion = true,
                    IsReadOnlyVersion = false,
                    PublishedProcedureId = e.Runs.Select(r => r.PublishedProcedureId).FirstOrDefault(),
                    PublishedProcedureVersion = e.Runs.Select(r => r.PublishedProcedureVersion).FirstOrDefault()
                }
                : new EvaluationQueryData
                {
                    EvaluationId = e.EvaluationId,
                    Name = e.Name,
                    IsGxpMode = e.IsGxpMode,
                    Folder = e.Folder,
                    Description = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().Description,
                    Comment = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().VersionComment,
                    ModifiedDate = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().ModifiedDate,
                    CreatedDate = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().CreatedDate,
                    ModifiedByUser = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().SolratoUserModifiedBy,
                    CreatedByUser = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().SolratoUserCreatedBy,
                    Version = e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).FirstOrDefault().Version,
                    VersionNumber = e.EvaluationDataVersions.Max(d => d.VersionNumber),
                    IsDraftVersion = false,
                    IsReadOnlyVersion = true,
                    PublishedProcedureId = e.Runs.Select(r => r.PublishedProcedureId).FirstOrDefault(),
                    PublishedProcedureVersion = e.Runs.Select(r => r.PublishedProcedureVersion).FirstOrDefault()
                };
        }
    }
}
