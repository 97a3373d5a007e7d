/*
 * Export item that adds nothing to the base item id and include flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportAuditTrailEntity : EvaluationExportBaseEntity
    {
    }
}
