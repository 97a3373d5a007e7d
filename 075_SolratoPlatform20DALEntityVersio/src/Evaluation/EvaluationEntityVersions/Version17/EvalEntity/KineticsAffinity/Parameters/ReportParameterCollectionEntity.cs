/*
 * Wraps a list of report parameter items; Clone builds a new list by cloning each item.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Items must be non-null, and a null element would throw inside the lambda.
        /// </summary>
        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
