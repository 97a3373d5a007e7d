namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// This class represents the properties for evaluation export
    /// </summary>
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
        // this class is empty as an evaluation properties table has no specific settings
    }
}
