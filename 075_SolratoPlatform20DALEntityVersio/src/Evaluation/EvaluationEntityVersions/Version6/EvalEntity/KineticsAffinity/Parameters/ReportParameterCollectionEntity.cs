/*
 * Holds the report parameters of a fit model as a list of items.
 */
using System.Collections.Generic;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }
        public ReportParameterCollectionEntity Clone()
        {
            // The copy gets a new list with a clone of each item. Items must be non-null, or
            // ConvertAll throws NullReferenceException.
            var copy = new ReportParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone()),
            };
            return copy;
        }
    }
}
