/*
 * Report parameter list. Its Clone builds a new list of per-item clones, so the items in the copy
 * are separate objects. A null Items throws.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;

public class ReportParameterCollectionEntity
{
    public List<ReportParameterItemEntity> Items { get; set; }

    public ReportParameterCollectionEntity Clone()
    {
        return new ReportParameterCollectionEntity
        {
            Items = Items.ConvertAll(item => item.Clone())
        };
    }
}
