/*
 * List of report parameters; Clone builds a new list of item clones, so the copy shares no items
 * with the source. Items must be non-null for Clone to work.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
