using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A collection of report parameters
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ReportParameterCollectionEntity
    {
        /// <summary>
        /// The list of <see cref="ReportParameterItemEntity"/>s
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ReportParameterCollectionEntity Clone()
        {
            // Each item is cloned through its own Clone, so the new collection shares no item
            // objects with this one. A null Items list throws a NullReferenceException.
            return new ReportParameterCollectionEntity()
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
