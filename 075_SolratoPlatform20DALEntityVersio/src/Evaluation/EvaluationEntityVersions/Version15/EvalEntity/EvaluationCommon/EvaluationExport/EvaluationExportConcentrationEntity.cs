/*
 * Concentration export item that adds a flag for including parameters to the shared evaluation
 * export options.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeParameters { get; set; }
    }
}
