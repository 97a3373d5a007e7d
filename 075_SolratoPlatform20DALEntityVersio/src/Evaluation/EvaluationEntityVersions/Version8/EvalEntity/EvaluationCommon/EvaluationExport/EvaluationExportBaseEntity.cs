/*
 * Abstract root of all export items: an item id and whether the item is included.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
    }
}
