/*
 * Sensorgram export item carrying only the evaluation-item settings it inherits.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {
    }
}
