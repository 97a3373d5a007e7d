/*
 * Holds the report parameter items of a fit model; Clone copies the list and each item.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        public ReportParameterCollectionEntity Clone()
        {
            // A null Items list throws NullReferenceException; an empty list yields an empty copy.
            return new ReportParameterCollectionEntity
            {
                Items = this.Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
