/*
 * Holds the template parameter items of a fit model; Clone copies the list and clones every item.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public TemplateParameterCollectionEntity Clone()
        {
            // A null Items list throws NullReferenceException; items are cloned one at a time, so
            // one item with null FitOptions aborts the whole copy.
            return new TemplateParameterCollectionEntity
            {
                Items = this.Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
