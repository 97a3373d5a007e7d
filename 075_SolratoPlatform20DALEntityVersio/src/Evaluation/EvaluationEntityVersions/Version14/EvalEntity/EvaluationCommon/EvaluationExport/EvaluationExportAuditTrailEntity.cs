/*
 * Its type alone distinguishes this export item; it inherits ItemId and IsIncluded unchanged.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportAuditTrailEntity : EvaluationExportBaseEntity
    {        
    }
}
