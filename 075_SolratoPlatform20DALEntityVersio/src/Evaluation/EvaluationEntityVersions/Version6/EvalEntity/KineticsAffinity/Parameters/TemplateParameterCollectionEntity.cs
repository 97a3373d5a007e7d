/*
 * Holds the template parameters of a fit model as a list of items.
 */
using System.Collections.Generic;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }
        public TemplateParameterCollectionEntity Clone()
        {
            // Builds a new list holding a clone of each item. A null Items makes ConvertAll throw
            // NullReferenceException.
            var copy = new TemplateParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
            return copy;
        }
    }
}
