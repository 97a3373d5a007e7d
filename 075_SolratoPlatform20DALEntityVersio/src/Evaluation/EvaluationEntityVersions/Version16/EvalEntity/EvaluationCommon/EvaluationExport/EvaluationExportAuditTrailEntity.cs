namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// This class represents the 'audit trail' entry for evaluation export
    /// </summary>
    public class EvaluationExportAuditTrailEntity : EvaluationExportBaseEntity
    {
        // this class is empty as an audit trail has no specific settings
    }
}
