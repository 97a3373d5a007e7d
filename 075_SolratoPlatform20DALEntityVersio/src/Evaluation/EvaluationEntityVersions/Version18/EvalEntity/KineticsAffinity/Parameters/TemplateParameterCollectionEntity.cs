/*
 * Template parameter list. Its Clone builds a new list from each item's Clone, which also copies
 * that item's fit options. A null Items throws.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;

public class TemplateParameterCollectionEntity
{
    public List<TemplateParameterItemEntity> Items { get; set; }

    public TemplateParameterCollectionEntity Clone()
    {
        return new TemplateParameterCollectionEntity
        {
            Items = Items.ConvertAll(item => item.Clone())
        };
    }
}
