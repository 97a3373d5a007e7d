namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Model for evaluation export epitope binning overview data.
    /// </summary>
    public class EvaluationExportEpitopeBinningEntity : EvaluationExportEvaluationItemBaseEntity
    {
        // this class is empty as a epitope binning evaluation item has no specific settings
    }
}
