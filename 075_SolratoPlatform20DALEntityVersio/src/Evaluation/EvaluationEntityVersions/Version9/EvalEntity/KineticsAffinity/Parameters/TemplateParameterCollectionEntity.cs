/*
 * Holds a fit's template parameters and copies them item by item, so a cloned fit setting can be
 * edited apart from its source.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// List  of template parameters 
    /// </summary>
    public class TemplateParameterCollectionEntity
    {
        /// <summary>
        /// Gets or sets a list of TemplateParameterItem
        /// </summary>
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Throws if Items is null. An empty list clones to a new empty list.
        /// </summary>
        public TemplateParameterCollectionEntity Clone()
        {
            // Each item's own Clone also copies its FitOptions lists.
            return new TemplateParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
