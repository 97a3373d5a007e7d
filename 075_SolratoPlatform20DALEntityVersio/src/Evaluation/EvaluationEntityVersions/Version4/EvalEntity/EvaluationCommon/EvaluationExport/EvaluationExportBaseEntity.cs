/*
 * Abstract root of export items, giving each an item Guid and an inclusion flag.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
        protected EvaluationExportBaseEntity()
        {
        }
    }
}
