/*
 * A list of template parameters; Clone gives a new list in which every item is cloned, which also
 * clones each item's fit options, and Items must be set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        public TemplateParameterCollectionEntity Clone()
        {
            return new TemplateParameterCollectionEntity
                {
                    Items = Items.ConvertAll(i => i.Clone())
                };
        }
    }
}
