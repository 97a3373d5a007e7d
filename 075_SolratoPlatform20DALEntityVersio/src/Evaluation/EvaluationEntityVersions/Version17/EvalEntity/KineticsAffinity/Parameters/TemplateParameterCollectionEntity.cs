/*
 * Wraps a list of template parameter items; Clone copies it by cloning each item into a new list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Items and every element must be non-null; how deep the copy goes depends on
        /// TemplateParameterItemEntity.Clone.
        /// </summary>
        public TemplateParameterCollectionEntity Clone()
        {
            return new TemplateParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
