namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Model for an evaluation export sensorgram.
    /// </summary>
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {
        // this class is empty as a sensorgram has no specific settings
    }
}
