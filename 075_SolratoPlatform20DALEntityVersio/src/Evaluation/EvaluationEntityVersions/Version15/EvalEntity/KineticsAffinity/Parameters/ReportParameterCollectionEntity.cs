using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the ReportParameterCollectionEntity.
    /// Needs to be manually maintained whenever the data transfer object class ReportParameterCollection changes.
    /// </summary>
    public class ReportParameterCollectionEntity
    {
        /// <summary>
        /// Gets or sets the ReportParameterItems.
        /// </summary>
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>Clone</summary>
        /// <returns>A deep copy of this object.</returns>
        public ReportParameterCollectionEntity Clone()
        {
            // Each item is cloned into a new list, so editing an item in the copy leaves the
            // original unchanged. A null Items list throws a NullReferenceException.
            return new ReportParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        } 
    }
}
