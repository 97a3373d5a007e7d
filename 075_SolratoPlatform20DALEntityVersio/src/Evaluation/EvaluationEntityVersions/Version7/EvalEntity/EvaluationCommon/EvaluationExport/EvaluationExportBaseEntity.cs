/*
 * Abstract base for export items, giving each one an item Guid and an included flag; the protected
 * constructor lets only subclasses create instances.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportBaseEntity
    {
        public System.Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }

        protected EvaluationExportBaseEntity() { }
    }
}
