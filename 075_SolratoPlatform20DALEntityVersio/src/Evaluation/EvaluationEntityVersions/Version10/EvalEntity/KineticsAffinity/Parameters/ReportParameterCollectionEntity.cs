/*
 * Wraps the list of report parameters; Clone builds a new list holding a memberwise copy of each
 * item, so the copies can be edited independently of the originals.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity()
                       {
                           Items = Items.ConvertAll(i => i.Clone())
                       };
        }

    }
}
