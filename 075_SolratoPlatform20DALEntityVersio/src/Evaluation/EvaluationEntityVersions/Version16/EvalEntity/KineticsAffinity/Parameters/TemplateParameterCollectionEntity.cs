/*
 * Wraps a fit model's template parameter items. Clone copies each item along with its own
 * FitOptions, and throws if Items is null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        public TemplateParameterCollectionEntity Clone()
        {
            return new TemplateParameterCollectionEntity { Items = Items.ConvertAll(i => i.Clone()) };
        }
    }
}
