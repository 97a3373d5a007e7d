/*
 * Builds expression trees that read one field of an evaluation from its current data record or,
 * when that record is null, from the data version with the highest version number. All four
 * methods repeat the same choice and differ only in the field they read. Returning expressions
 * rather than delegates lets callers compose them into LINQ queries.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public partial class EvaluationReader
    {
        private static Expression<Func<Entity.Models.Evaluation, string>> GetLatestDescriptionExpression()
        {
            // The fallback sorts versions newest first and takes one, so versions numbered 1, 2
            // and 3 yield the description of version 3.
            return e => !e.EvaluationData.Equals(null) ? e.EvaluationData.Description : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Description;
        }

        private static Expression<Func<Entity.Models.Evaluation, DateTimeOffset>> GetLatestModifiedDateExpression()
        {
            return e => !e.EvaluationData.Equals(null) ? e.EvaluationData.ModifiedDate : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().ModifiedDate;
        }

        private static Expression<Func<Entity.Models.Evaluation, DateTimeOffset>> GetLatestCreatedDateExpression()
        {
            return e => !e.EvaluationData.Equals(null) ? e.EvaluationData.CreatedDate : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().CreatedDate;
        }

        private static Expression<Func<Entity.Models.Evaluation, string>> GetLatestModifiedByExpression()
        {
            // Reads the modifier's full name through the user navigation of whichever record the
            // condition picked.
            return e => !e.EvaluationData.Equals(null) ? e.EvaluationData.SolratoUserModifiedBy.FullName : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().SolratoUserModifiedBy.FullName;
        }
    }
}
