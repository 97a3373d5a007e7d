/*
 * Concentration export item: the shared evaluation-item export settings plus one flag for
 * including parameters.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeParameters { get; set; }
    }
}
