/*
 * Groups report parameter items; Clone rebuilds the list by cloning each item, so edits to a
 * clone's items leave the source untouched.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Items must be non-null, or ConvertAll throws NullReferenceException; an empty list gives
        /// an empty clone.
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
