/*
 * Audit trail export item that adds nothing beyond the base ItemId and IsIncluded.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportAuditTrailEntity : EvaluationExportBaseEntity
    {
    }
}
