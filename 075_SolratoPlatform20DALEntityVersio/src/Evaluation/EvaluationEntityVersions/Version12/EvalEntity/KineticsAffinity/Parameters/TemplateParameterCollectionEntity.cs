using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A collection of template parameter Entities
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class TemplateParameterCollectionEntity
    {
        /// <summary>
        /// List of template parameters
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public TemplateParameterCollectionEntity Clone()
        {
            return new TemplateParameterCollectionEntity()
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
