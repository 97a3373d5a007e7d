/*
 * Groups template parameter items; Clone rebuilds the list by cloning each item, so a clone's
 * FitOptions lists are separate from the source's.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Items must be non-null, or ConvertAll throws NullReferenceException; each item also
        /// needs non-null FitOptions.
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
