/*
 * Builds expression trees over an Evaluation that each pick one value from its current data: the
 * creator's full name, the product name, or the Version1 and Version2 numbers of the linked
 * software version. Each reads EvaluationData when it is present, and otherwise falls back to the
 * EvaluationDataVersions entry with the highest VersionNumber. Returning expressions rather than
 * delegates lets a LINQ provider translate them into a query.
 */
using Solrato.Platform20.Common.DTO;
using Solrato.Platform20.Common.DTO.Models;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion;
using Solrato.Platform20.DAL.Entity.Version.Current;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        private static Expression<Func<Evaluation, string>> GetLatestCreatedByExpression()
        {
            // With versions numbered 1, 2 and 3 and no EvaluationData, the descending order puts
            // version 3 first, so version 3's creator name is returned.
            return e =>
                e.EvaluationData != null
                    ? e.EvaluationData.SolratoUserCreatedBy.FullName
                    : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().SolratoUserCreatedBy.FullName;
        }
        private static Expression<Func<Evaluation, string>> GetLatestSoftwareNameExpression()
        {
            return e =>
                e.EvaluationData != null
                    ? e.EvaluationData.Version.ProductName
                    : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Version.ProductName;
        }

        private static Expression<Func<Evaluation, int>> GetLatestSoftwareVersion1Expression()
        {
            return e =>
                e.EvaluationData != null
                    ? e.EvaluationData.Version.Version1
                    : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Version.Version1;
        }


        /// <summary>
        /// Follows the same fallback rule as the Version1 lookup, but yields the Version2 integer.
        /// </summary>
        private static Expression<Func<Evaluation, int>> GetLatestSoftwareVersion2Expression()
        {
            return e =>
                e.EvaluationData != null
                    ? e.EvaluationData.Version.Version2
                    : e.EvaluationDataVersions.OrderByDescending(d => d.VersionNumber).Take(1).FirstOrDefault().Version.Version2;
        }
    }
}
