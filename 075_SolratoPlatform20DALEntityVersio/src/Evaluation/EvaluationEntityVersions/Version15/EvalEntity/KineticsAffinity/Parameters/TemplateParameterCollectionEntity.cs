using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the TemplateParameterCollectionEntity.
    /// Needs to be manually maintained whenever the data transfer object class TemplateParameterCollection changes.
    /// </summary>
    public class TemplateParameterCollectionEntity
    {
        /// <summary>
        /// Gets or sets the TemplateParameterItems.
        /// </summary>
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>Clone</summary>
        /// <returns>A deep copy of this object.</returns>
        public TemplateParameterCollectionEntity Clone()
        {
            // Each item is cloned through TemplateParameterItemEntity.Clone, which also copies its
            // FitOptions. A null Items list throws a NullReferenceException.
            return new TemplateParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        } 
    }
}
