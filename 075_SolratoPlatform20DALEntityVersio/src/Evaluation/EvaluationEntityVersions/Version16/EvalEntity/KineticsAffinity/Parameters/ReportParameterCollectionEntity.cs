/*
 * Wraps a fit model's report parameter items. Clone returns a new list with a memberwise copy of
 * each item, and throws if Items is null.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Describes a list of parameters
    /// </summary>
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity { Items = Items.ConvertAll(i => i.Clone()) };
        }
    }
}
