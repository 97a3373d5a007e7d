/*
 * Wraps the list of report parameters. Clone builds a new list that holds a MemberwiseClone of
 * each item, so the copy's items can change without touching the original's items.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity { Items = Items.ConvertAll(i => i.Clone()) };
        }
    }
}
