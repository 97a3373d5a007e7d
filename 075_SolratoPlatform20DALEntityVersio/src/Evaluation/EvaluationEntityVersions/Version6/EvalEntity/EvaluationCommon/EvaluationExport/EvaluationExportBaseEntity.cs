/*
 * Abstract base for the export item types, giving each an item Guid and an included flag.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }

        public bool IsIncluded { get; set; }
    }
}
