/*
 * Evaluation-item export settings plus a flag for also exporting parameters.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeParameters { get; set; }
    }
}
