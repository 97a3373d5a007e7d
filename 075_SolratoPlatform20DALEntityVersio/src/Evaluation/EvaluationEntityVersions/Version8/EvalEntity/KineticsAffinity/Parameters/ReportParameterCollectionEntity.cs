/*
 * A list of report parameters; Clone builds a new list with each item cloned, so no item is shared
 * with the source, and Items must be non-null to clone.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters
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
