namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// This class represents a report point table for evaluation export
    /// </summary>
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
        // this class is empty as a report point table has no specific settings
    }
}
