/*
 * Abstract root of every export item type, holding an item id and an include flag.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport {
    public abstract class EvaluationExportBaseEntity {
        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
    }
}
