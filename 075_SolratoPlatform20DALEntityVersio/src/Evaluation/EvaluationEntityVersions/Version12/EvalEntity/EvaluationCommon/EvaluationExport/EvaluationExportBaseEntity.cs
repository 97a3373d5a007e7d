/*
 * Common root of every export item: an item identifier and whether the item goes into the export.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
    }
}
